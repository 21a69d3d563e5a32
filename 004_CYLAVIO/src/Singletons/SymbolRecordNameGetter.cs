using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolRecordNameGetter
    {
        internal static string GetName(SymbolTableRecord record) => record.Name;
    }
}
