using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class WblockObjectCloner
    {
        internal static void WblockCloneObjects(Database database, ObjectIdCollection ids, ObjectId ownerId, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation) => database.WblockCloneObjects(ids, ownerId, mapping, cloning, deferTranslation);
    }
}
