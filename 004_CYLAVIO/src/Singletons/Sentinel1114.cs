using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1114
    {
        internal static bool AreEqual(ObjectId a, ObjectId b) => a == b;
    }
}
