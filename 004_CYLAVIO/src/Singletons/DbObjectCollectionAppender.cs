using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectCollectionAppender
    {
        internal static int Add(DBObjectCollection collection, DBObject obj) => collection.Add(obj);
    }
}
