using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0042
    {
        internal static DBObject Open(ObjectId id) => id.GetObject(OpenMode.ForRead);
    }
}
