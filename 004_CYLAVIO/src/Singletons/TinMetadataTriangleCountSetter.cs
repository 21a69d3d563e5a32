using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataTriangleCountSetter
    {
        internal static void SetTriangleCount(TinMetadataHelper.TinMetadata metadata, int count) => metadata.NumTriangles = count;
    }
}
