using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataVersionSetter
    {
        internal static void SetValue(TinMetadataHelper.TinMetadata metadata, double version) => metadata.Version = version;
    }
}
