using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder04712
    {
        internal static bool Contains(SymbolTable table, string name) => table.Has(name);
        internal static bool Has(SymbolTable table, string name) => table.Has(name);
    }
}
