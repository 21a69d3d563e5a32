using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbDictionaryEntrySetter
    {
        internal static ObjectId SetAt(DBDictionary dictionary, string key, DBObject value) => dictionary.SetAt(key, value);
    }
}
