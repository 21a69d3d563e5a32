using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdCollectionFactory
    {
        internal static ObjectIdCollection Create() => new ObjectIdCollection();
        internal static ObjectIdCollection CreateCollection() => new ObjectIdCollection();
        internal static ObjectIdCollection CreateIdCollection() => new ObjectIdCollection();
        internal static ObjectIdCollection CreateObjectIdCollection() => new ObjectIdCollection();
        internal static ObjectIdCollection Invoke() => new ObjectIdCollection();
    }
}
