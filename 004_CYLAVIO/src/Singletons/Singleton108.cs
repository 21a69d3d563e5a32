using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class Singleton108
    {
        internal static string GetId(TinMetadataHelper.TinMetadata metadata) => metadata.Guid;
    }
}
