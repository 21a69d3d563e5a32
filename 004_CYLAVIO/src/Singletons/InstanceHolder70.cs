using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder70
    {
        internal static TinMetadataHelper.TinMetadata GetTinMetadata(string guid) => TinMetadataHelper.ReadTINMetadata(guid);
    }
}
