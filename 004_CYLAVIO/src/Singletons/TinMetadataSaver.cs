using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataSaver
    {
        // the record was read from the surface records under guid (ReadTINMetadata): it goes back there
        internal static void Save(string guid, TinMetadataHelper.TinMetadata metadata) => TinMetadataHelper.StoreTINMetadata(metadata);
    }
}
