using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutBlockRecordIdReader
    {
        internal static ObjectId GetBlockTableRecordId(Layout layout) => layout.BlockTableRecordId;
    }
}
