using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdCollectionCounter
    {
        internal static int Count(ObjectIdCollection ids) => ids.Count;
        internal static int GetCount(ObjectIdCollection ids) => ids.Count;
    }
}
