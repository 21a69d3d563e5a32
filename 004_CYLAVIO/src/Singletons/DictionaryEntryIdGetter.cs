using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryEntryIdGetter
    {
        internal static ObjectId GetValueId(DBDictionary dictionary, string key) => dictionary.GetAt(key);
    }
}
