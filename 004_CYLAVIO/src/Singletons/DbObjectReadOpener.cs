using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectReadOpener
    {
        internal static DBObject GetObject(ObjectId id) => id.GetObject(OpenMode.ForRead);
        internal static DBObject Open(ObjectId id) => id.GetObject(OpenMode.ForRead);
        internal static DBObject OpenObject(ObjectId id) => id.GetObject(OpenMode.ForRead);
    }
}
