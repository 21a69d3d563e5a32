using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataPointCountSetter
    {
        internal static void SetVertexCount(TinMetadataHelper.TinMetadata metadata, int count) => metadata.NumPoints = count;
    }
}
