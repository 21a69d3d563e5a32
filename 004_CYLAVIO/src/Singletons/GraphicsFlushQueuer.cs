using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class GraphicsFlushQueuer
    {
        internal static void Apply(Database database) => database.TransactionManager.QueueForGraphicsFlush();
        internal static void Refresh(Database database) => database.TransactionManager.QueueForGraphicsFlush();
    }
}
