using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataLoader
    {
        internal static TinMetadataHelper.TinMetadata GetTinMetadata(string guid) => TinMetadataHelper.ReadTINMetadata(guid);
    }
}
