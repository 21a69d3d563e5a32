using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ModelSpacePointDrawer
    {
        // A point entity drawn in the model space of the editor's drawing.
        internal static Entity DrawPoint(Editor editor, Point3d point)
        {
            DBPoint dbPoint = new DBPoint(point);
            Database db = editor.Document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ms.AppendEntity(dbPoint);
                tr.AddNewlyCreatedDBObject(dbPoint, true);
                tr.Commit();
            }
            return dbPoint;
        }
    }
}
