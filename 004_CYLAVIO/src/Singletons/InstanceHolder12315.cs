using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder12315
    {
        internal static ObjectIdCollection CreateObjectIdCollection(ObjectId[] ids) => new ObjectIdCollection(ids);
        internal static ObjectIdCollection ToObjectIdCollection(ObjectId[] ids) => new ObjectIdCollection(ids);
    }
}
