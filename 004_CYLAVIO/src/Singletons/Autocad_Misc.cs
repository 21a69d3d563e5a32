using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>
    /// Drawing helpers the GeoTIFF export of ContourImporter calls: the boundary polyline kept on
    /// a layer, and a drawing file holding one polyline.
    /// </summary>
    internal static class Autocad_Misc
    {
        /// <summary>A copy of the first polyline of model space on the layer (null when none).</summary>
        internal static Polyline Get_Polyline_By_LayerName(string layerName, Database db)
        {
            db = db ?? LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is Polyline pl && pl.Layer == layerName)
                        return (Polyline)pl.Clone();
                }
            }
            return null;
        }

        /// <summary>Writes a new drawing file whose model space holds a copy of the polyline.</summary>
        internal static void EXPORT_DWG_FILE_3D(Polyline polyline, string path)
        {
            using (Database db = new Database(true, true))
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    Polyline copy = (Polyline)polyline.Clone();
                    ms.AppendEntity(copy);
                    tr.AddNewlyCreatedDBObject(copy, true);
                    tr.Commit();
                }
                db.SaveAs(path, DwgVersion.Current);
            }
        }
    }
}
