using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolTableNameChecker
    {
        internal static bool Contains(SymbolTable table, string name) => table.Has(name);
        internal static bool Has(SymbolTable table, string name) => table.Has(name);
    }
}
