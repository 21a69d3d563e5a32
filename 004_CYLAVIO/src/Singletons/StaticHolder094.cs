using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class StaticHolder094
    {
        internal static void Save(string guid, TinMetadataHelper.TinMetadata metadata) => TinMetadataHelper.UpdateTINMetadata(guid, metadata);
    }
}
