using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdArrayToCollectionConverter
    {
        internal static ObjectIdCollection CreateObjectIdCollection(ObjectId[] ids) => new ObjectIdCollection(ids);
        internal static ObjectIdCollection ToObjectIdCollection(ObjectId[] ids) => new ObjectIdCollection(ids);
    }
}
