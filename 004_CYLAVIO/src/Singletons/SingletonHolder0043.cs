using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SingletonHolder0043
    {
        internal static void SetMinZ(TinMetadataHelper.TinMetadata metadata, double minZ) => metadata.MinZ = minZ;
    }
}
