using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdOpener
    {
        internal static DBObject GetObject(ref ObjectId id, OpenMode mode) => id.GetObject(mode);
        internal static DBObject Open(ref ObjectId id, OpenMode mode) => id.GetObject(mode);
        internal static DBObject OpenObject(ref ObjectId id, OpenMode mode) => id.GetObject(mode);
    }
}
