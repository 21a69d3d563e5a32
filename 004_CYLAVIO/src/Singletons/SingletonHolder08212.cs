using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder08212
    {
        internal static ObjectId GetImageDictionaryId(Database database) => RasterImageDef.GetImageDictionary(database);
    }
}
