using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataNameAccessor
    {
        internal static string GetName(TinMetadataHelper.TinMetadata metadata) => metadata.Name;
    }
}
