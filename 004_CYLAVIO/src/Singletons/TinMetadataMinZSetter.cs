using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataMinZSetter
    {
        internal static void SetMinZ(TinMetadataHelper.TinMetadata metadata, double minZ) => metadata.MinZ = minZ;
    }
}
