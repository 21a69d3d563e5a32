using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectModificationAccess
    {
        internal static void DetachFile(RasterImage image) => image.DetachFile();
        internal static void Prepare(DBObject dbObject) => dbObject.UpgradeOpen();
        internal static void RecordGraphicsModified(Entity entity) => entity.RecordGraphicsModified(true);
        internal static void Refresh(Entity entity) => entity.RecordGraphicsModified(true);
        internal static void UpgradeOpen(DBObject dbObject) => dbObject.UpgradeOpen();
    }
}
