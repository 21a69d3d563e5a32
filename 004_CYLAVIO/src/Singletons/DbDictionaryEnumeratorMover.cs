using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbDictionaryEnumeratorMover
    {
        internal static bool MoveNext2(DbDictionaryEnumerator enumerator) => enumerator.MoveNext();
    }
}
