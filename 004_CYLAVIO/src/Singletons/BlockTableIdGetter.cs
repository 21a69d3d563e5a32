using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockTableIdGetter
    {
        internal static ObjectId GetBlockTableId(Database database) => database.BlockTableId;
    }
}
