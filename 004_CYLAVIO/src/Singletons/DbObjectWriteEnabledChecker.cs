using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectWriteEnabledChecker
    {
        internal static bool IsWriteEnabled(DBObject dbObject) => dbObject.IsWriteEnabled;
        internal static bool c1a8c568b5b03345b26cc839fbae76844(DBObject dbObject) => dbObject.IsWriteEnabled;
    }
}
