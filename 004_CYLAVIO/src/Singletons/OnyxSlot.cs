using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class OnyxSlot
    {
        internal static void SetValue(TinMetadataHelper.TinMetadata metadata, double version) => metadata.Version = version;
    }
}
