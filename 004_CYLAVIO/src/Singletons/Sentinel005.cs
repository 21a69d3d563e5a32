using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel005
    {
        internal static ObjectId SetAt(DBDictionary dictionary, string key, DBObject value) => dictionary.SetAt(key, value);
    }
}
