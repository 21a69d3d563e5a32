using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class DoveToken
    {
        internal static string GetName(TinMetadataHelper.TinMetadata metadata) => metadata.Name;
    }
}
