using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdEqualityChecker
    {
        internal static bool AreEqual(ObjectId a, ObjectId b) => a == b;
    }
}
