using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0973
    {
        internal static bool Check(ObjectId id) => id.IsNull;
    }
}
