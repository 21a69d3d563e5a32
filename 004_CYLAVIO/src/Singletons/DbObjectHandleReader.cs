using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectHandleReader
    {
        internal static Handle GetHandle(DBObject obj) => obj.Handle;
        internal static Handle GetValue(DBObject obj) => obj.Handle;
    }
}
