using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolTableRecordIdGetter
    {
        internal static ObjectId GetBlockRecordId(SymbolTable table, string name) => table[name];
    }
}
