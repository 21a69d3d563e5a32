using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>The drawing's drone project, written from TinCommands.ExportTinToLandXml.</summary>
    internal static class DatabaseExt
    {
        /// <summary>The handle value of the drone-project dictionary of the named objects, 0 when the drawing has none.</summary>
        internal static long GetDroneProjectId(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                return nod.Contains("CYLAVIO_DroneProject") ? nod.GetAt("CYLAVIO_DroneProject").Handle.Value : 0;
            }
        }
    }
}
