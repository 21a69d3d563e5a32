using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder08112
    {
        internal static DBDictionaryEntry ReadEntry(DbDictionaryEnumerator enumerator) => enumerator.Current;
    }
}
