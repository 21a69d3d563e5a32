using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectCollectionFactory
    {
        internal static DBObjectCollection CreateObjectCollection() => new DBObjectCollection();
    }
}
