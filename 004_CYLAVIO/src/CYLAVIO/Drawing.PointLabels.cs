/*
 * Static helpers that add point entities and numeric text labels to the current space of the
 * working database. Each method locks the active document, opens the current space for writing
 * inside its own transaction, appends the new entities, registers them with the transaction and
 * commits. The entities become part of the drawing only on that commit; an exception before it
 * disposes the transaction uncommitted and nothing is added.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Adds one DBPoint for each point in the collection within a single transaction, so either
        /// all of the points are committed or none are. No layer is set on these points.
        /// </summary>
        public static void insertPoints(Point3dCollection pnts)
        {
            Database db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock lock_69 = doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                // An empty collection adds nothing, but the transaction is still started and
                // committed.
                foreach (Point3d p in pnts)
                {
                    DBPoint po = new DBPoint(p);
                    btr.AppendEntity(po);
                    trans.AddNewlyCreatedDBObject(po, true);
                }
                // The commit comes inside both using blocks, so it happens while the document lock
                // is still held.
                trans.Commit();

            }
        }

        /// <summary>
        /// Adds a single DBPoint, in its own lock and transaction, at the given coordinates.
        /// </summary>
        public static void insertPoint(Point3d p, string layerName = "0")
        {
            Database db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock lock_69 = doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                DBPoint po = new DBPoint(p);
                // The layer always comes from the settings constant, whatever value is passed as
                // layerName.
                po.Layer = Settings.Layers.LYR_TINID_POINT;

                btr.AppendEntity(po);
                trans.AddNewlyCreatedDBObject(po, true);

                trans.Commit();

            }
        }

        /// <summary>
        /// Adds a point and, next to it, a left-aligned text whose string is derived from the
        /// point's X coordinate. Both entities are committed together.
        /// </summary>
        public static void insertTextWithPoint(Point3d p, double TH)
        {
            Database db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock lock_69 = doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                DBPoint po = new DBPoint(p);
                po.Layer = Settings.Layers.LYR_TINID_POINT;
                btr.AppendEntity(po);
                trans.AddNewlyCreatedDBObject(po, true);

                // Create new text
                DBText newText = new DBText();
                // The label is X scaled by SPC_GAP. For example, if SPC_GAP were 0.5, a point at X
                // = 10 would be labelled "5". ToString uses the current culture's number
                // formatting.
                double gap = p.X * Settings.SPC_GAP;
                newText.TextString = gap.ToString();
                newText.Height = TH;
                newText.Layer = Settings.Layers.LYR_TINID_TEXT;
                // The text is shifted right by one text height so it does not overlap the point,
                // and its Z is forced to 0 whatever the point's Z.
                newText.Position = new Point3d(p.X + TH, p.Y, 0);
                newText.HorizontalMode = TextHorizontalMode.TextLeft;
                ObjectId textID = btr.AppendEntity(newText);
                trans.AddNewlyCreatedDBObject(newText, true);

                trans.Commit();
            }
        }

        /// <summary>
        /// Adds only the label text, computed the same way as in insertTextWithPoint, with no point
        /// entity.
        /// </summary>
        public static void insertText(Point3d p, double TH)
        {
            Database db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock lock_69 = doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);


                // Create new text
                DBText newText = new DBText();
                double gap = p.X * Settings.SPC_GAP;
                newText.TextString = gap.ToString();
                newText.Height = TH;
                // Unlike insertTextWithPoint, the text sits exactly at p, with no offset and with
                // p's own Z kept.
                newText.Position = p;
                newText.HorizontalMode = TextHorizontalMode.TextLeft;
                newText.Layer = Settings.Layers.LYR_TINID_TEXT;
                btr.AppendEntity(newText);
                trans.AddNewlyCreatedDBObject(newText, true);

                trans.Commit();
            }
        }
    }
}
