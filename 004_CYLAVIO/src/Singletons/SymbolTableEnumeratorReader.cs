using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolTableEnumeratorReader
    {
        internal static ObjectId GetCurrent(SymbolTableEnumerator enumerator) => enumerator.Current;
    }
}
