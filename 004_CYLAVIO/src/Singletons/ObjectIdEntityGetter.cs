using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdEntityGetter
    {
        internal static Entity GetEntity(ObjectId id) => id.getEntity();
    }
}
