using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SingletonHolder0369
    {
        internal static void SetTriangleCount(TinMetadataHelper.TinMetadata metadata, int count) => metadata.NumTriangles = count;
    }
}
