using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DrawOrderBottomMover
    {
        internal static void MoveToBottom(DrawOrderTable table, ObjectIdCollection ids) => table.MoveToBottom(ids);
    }
}
