using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DrawOrderTableIdReader
    {
        internal static ObjectId GetDrawOrderTableId(BlockTableRecord record) => record.DrawOrderTableId;
    }
}
