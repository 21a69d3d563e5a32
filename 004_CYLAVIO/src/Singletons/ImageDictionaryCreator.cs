using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ImageDictionaryCreator
    {
        internal static ObjectId CreateImageDictionary(Database database) => RasterImageDef.CreateImageDictionary(database);
    }
}
