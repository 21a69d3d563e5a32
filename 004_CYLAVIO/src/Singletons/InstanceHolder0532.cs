using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0532
    {
        internal static ObjectId GetBlockTableId(Database database) => database.BlockTableId;
    }
}
