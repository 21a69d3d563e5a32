using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0952
    {
        internal static bool MoveNext2(DbDictionaryEnumerator enumerator) => enumerator.MoveNext();
    }
}
