using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder794
    {
        internal static SymbolTableEnumerator GetEnumerator(SymbolTable table) => table.GetEnumerator();
    }
}
