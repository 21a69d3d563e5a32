using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataNameReader
    {
        internal static string GetValue(TinMetadataHelper.TinMetadata metadata) => metadata.Name;
    }
}
