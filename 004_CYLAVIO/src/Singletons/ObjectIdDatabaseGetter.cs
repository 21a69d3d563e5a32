using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdDatabaseGetter
    {
        internal static Database GetDatabase(ref ObjectId id) => id.Database;
    }
}
