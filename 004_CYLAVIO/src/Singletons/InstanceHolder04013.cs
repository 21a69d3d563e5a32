using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder04013
    {
        internal static void SetMaxZ(TinMetadataHelper.TinMetadata metadata, double maxZ) => metadata.MaxZ = maxZ;
    }
}
