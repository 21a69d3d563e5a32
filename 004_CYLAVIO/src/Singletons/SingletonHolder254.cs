using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder254
    {
        internal static Entity cb2603c5fecef6b8f9effeb25ba4bab3c(ObjectId id) => id.getEntity();
    }
}
