using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdInequalityChecker
    {
        internal static bool Differs(ObjectId id, ObjectId other) => id != other;
        internal static bool NotEqual(ObjectId id, ObjectId other) => id != other;
    }
}
