using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolTableEnumeratorGetter
    {
        internal static SymbolTableEnumerator GetEnumerator(SymbolTable table) => table.GetEnumerator();
    }
}
