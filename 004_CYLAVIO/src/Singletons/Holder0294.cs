using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0294
    {
        internal static ObjectId GetObjectId(DBObject obj) => obj.ObjectId;
    }
}
