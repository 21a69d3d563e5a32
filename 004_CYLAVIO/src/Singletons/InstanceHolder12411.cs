using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder12411
    {
        internal static bool IsWriteEnabled(DBObject dbObject) => dbObject.IsWriteEnabled;
    }
}
