using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder154
    {
        internal static ObjectId GetDrawOrderTableId(BlockTableRecord record) => record.DrawOrderTableId;
    }
}
