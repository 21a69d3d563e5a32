using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectWriteEnabledChecker
    {
        internal static bool IsWriteEnabled(DBObject dbObject) => dbObject.IsWriteEnabled;
    }
}
