using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryEnumeratorEntryReader
    {
        internal static DBDictionaryEntry ReadEntry(DbDictionaryEnumerator enumerator) => enumerator.Current;
    }
}
