using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageDictionaryFinder
    {
        internal static ObjectId GetImageDictionaryId(Database database) => RasterImageDef.GetImageDictionary(database);
    }
}
