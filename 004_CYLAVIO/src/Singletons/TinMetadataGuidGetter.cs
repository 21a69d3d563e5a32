using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataGuidGetter
    {
        internal static string GetId(TinMetadataHelper.TinMetadata metadata) => metadata.Guid;
    }
}
