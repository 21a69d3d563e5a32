using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryKeyChecker
    {
        internal static bool Contains(DBDictionary dictionary, string key) => dictionary.Contains(key);
    }
}
