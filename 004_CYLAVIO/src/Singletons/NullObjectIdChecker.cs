using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class NullObjectIdChecker
    {
        internal static bool Check(ObjectId id) => id.IsNull;
    }
}
