using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdAt
    {
        internal static ObjectId Get(ObjectIdCollection ids, int index) => ids[index];
    }
}
