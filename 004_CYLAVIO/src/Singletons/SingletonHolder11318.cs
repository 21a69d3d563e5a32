using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder11318
    {
        internal static void DowngradeOpen(DBObject obj) => obj.DowngradeOpen();
    }
}
