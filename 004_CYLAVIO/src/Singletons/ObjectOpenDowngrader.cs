using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectOpenDowngrader
    {
        internal static void DowngradeOpen(DBObject obj) => obj.DowngradeOpen();
    }
}
