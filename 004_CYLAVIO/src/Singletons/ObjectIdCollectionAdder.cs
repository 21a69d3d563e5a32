using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdCollectionAdder
    {
        internal static int Add(ObjectIdCollection ids, ObjectId id) => ids.Add(id);
        internal static int AddId(ObjectIdCollection ids, ObjectId id) => ids.Add(id);
        internal static int AddObjectId(ObjectIdCollection ids, ObjectId id) => ids.Add(id);
    }
}
