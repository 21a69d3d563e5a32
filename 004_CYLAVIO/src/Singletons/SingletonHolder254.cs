using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder254
    {
        internal static Entity GetEntity(ObjectId id) => id.getEntity();
    }
}
