using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectCollectionIndexer
    {
        internal static DBObject GetItem(DBObjectCollection collection, int index) => collection[index];
    }
}
