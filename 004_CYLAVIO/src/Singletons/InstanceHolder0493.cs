using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0493
    {
        internal static ObjectId GetBlockRecordId(SymbolTable table, string name) => table[name];
    }
}
