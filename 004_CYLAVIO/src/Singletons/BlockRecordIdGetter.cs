using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockRecordIdGetter
    {
        internal static ObjectId Add(SymbolTable table, SymbolTableRecord record) => table.Add(record);
    }
}
