using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataMaxZSetter
    {
        internal static void SetMaxZ(TinMetadataHelper.TinMetadata metadata, double maxZ) => metadata.MaxZ = maxZ;
    }
}
