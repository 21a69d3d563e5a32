using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1304
    {
        internal static ObjectId CreateImageDictionary(Database database) => RasterImageDef.CreateImageDictionary(database);
    }
}
