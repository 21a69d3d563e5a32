using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0848
    {
        internal static void MoveToBottom(DrawOrderTable table, ObjectIdCollection ids) => table.MoveToBottom(ids);
    }
}
