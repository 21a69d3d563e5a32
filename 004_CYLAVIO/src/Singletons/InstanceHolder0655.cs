using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0655
    {
        internal static ObjectId GetBlockTableRecordId(Layout layout) => layout.BlockTableRecordId;
    }
}
