using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder004
    {
        internal static string GetName(SymbolTableRecord record) => record.Name;
    }
}
