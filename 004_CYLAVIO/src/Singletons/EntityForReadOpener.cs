using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityForReadOpener
    {
        internal static DBObject Open(ObjectId id) => id.GetObject(OpenMode.ForRead);
    }
}
