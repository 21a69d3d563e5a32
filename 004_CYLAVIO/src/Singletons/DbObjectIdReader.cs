using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectIdReader
    {
        internal static ObjectId GetObjectId(DBObject obj) => obj.ObjectId;
    }
}
