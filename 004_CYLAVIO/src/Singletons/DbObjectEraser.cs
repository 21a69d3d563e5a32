using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectEraser
    {
        internal static void Erase(DBObject obj) => obj.Erase();
    }
}
