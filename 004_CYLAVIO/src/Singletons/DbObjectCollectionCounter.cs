using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectCollectionCounter
    {
        internal static int GetCount(DBObjectCollection collection) => collection.Count;
    }
}
