using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectCloner
    {
        internal static DBObject Clone(DBObject obj) => (DBObject)obj.Clone();
        internal static DBObject CloneEntity(DBObject obj) => (DBObject)obj.Clone();
        internal static DBObject CloneObject(DBObject obj) => (DBObject)obj.Clone();
    }
}
