using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryEnumeratorFactory
    {
        internal static DbDictionaryEnumerator GetEnumerator2(DBDictionary dictionary) => dictionary.GetEnumerator();
    }
}
