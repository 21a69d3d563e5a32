using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayerLockChecker
    {
        // True when the named layer of the document's drawing is locked.
        internal static bool IsLayerLocked(Document document, string layerName)
        {
            Database db = document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable table = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                bool locked = table.Has(layerName) && ((LayerTableRecord)tr.GetObject(table[layerName], OpenMode.ForRead)).IsLocked;
                tr.Commit();
                return locked;
            }
        }
    }
}
