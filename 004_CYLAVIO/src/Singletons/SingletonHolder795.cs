using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SingletonHolder795
    {
        internal static void SetVertexCount(TinMetadataHelper.TinMetadata metadata, int count) => metadata.NumPoints = count;
    }
}
