/*
 * Adds points, arbitrary entities and coloured triangular faces to the model space of the current
 * database. Each method opens its own transaction, appends every input entity to model space,
 * registers it with that transaction and commits at the end. The point methods return the combined
 * extents of what they drew, and the face method returns the new object ids. Only the first point
 * overload and the face method lock the active document. The two methods that report progress also
 * pump the Windows message loop once per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using TD = LanlaZa.ApplicationServices.Application;
using AcAp = LanlaZa.ApplicationServices.Application;
using AcApDocManager = LanlaZa.ApplicationServices.DocumentCollection;
using LanlaZa.ApplicationServices;

using Teigha.Customization.Internal;
using LanlaZa.EditorInput;
using LanlaZa.Interop;
using CYLAVIO.Models.Topography;
using CYLAVIO.Models.Raster;
using CYLAVIO.Extensions;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Builds one DBPoint per coordinate and grows the extents with each, so an empty list
        /// returns a default Extents3d with nothing drawn.
        /// </summary>
        public static Extents3d drawPoints(List<Point3d> polys, string layerName = "0")
        {
            Database db = Db();
            Extents3d ext = new Extents3d();
            Document doc = AcAp.DocumentManager.MdiActiveDocument;
            // The lock is taken before the transaction and released after it, so writes to the
            // active document happen while it is held.
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction transactionEntState = db.TransactionManager.StartTransaction())
                {
                    BlockTable blockTableEntState = (BlockTable)transactionEntState.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord blockTableRecordEntState = (BlockTableRecord)transactionEntState.GetObject(blockTableEntState[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    foreach (Point3d p in polys)
                    {
                        DBPoint point = new DBPoint(p);
                        // Extents are read from the new point before it is appended to the
                        // database.
                        ext.AddExtents(point.GeometricExtents);

                        // The name "0" means the point keeps its default layer; any other name is
                        // assigned as given.
                        if (layerName != "0")
                        {
                            point.Layer = layerName;
                        }

                        blockTableRecordEntState.AppendEntity(point);
                        transactionEntState.AddNewlyCreatedDBObject(point, true);
                    }

                    // Without this commit, disposing the transaction would discard every appended
                    // point.
                    transactionEntState.Commit();
                }
            }
            return ext;
        }

        /// <summary>
        /// Appends DBPoint objects the caller has already built, so each one must be new and not
        /// yet belong to a database.
        /// </summary>
        public static Extents3d drawPoints(List<DBPoint> polys, string layerName = "0")
        {
            Extents3d ext = new Extents3d();
            Database db = Db();
            // The meter limit equals the number of points, and it advances once per point.
            ProgressMeter progMeter = new ProgressMeter();
            progMeter.SetLimit(polys.Count());
            progMeter.Start("Drawing Points...");
            using (Transaction transactionEntState = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTableEntState = (BlockTable)transactionEntState.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blockTableRecordEntState = (BlockTableRecord)transactionEntState.GetObject(blockTableEntState[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                foreach (DBPoint point in polys)
                {
                    ext.AddExtents(point.GeometricExtents);
                    if (layerName != "0")
                    {
                        point.Layer = layerName;
                    }

                    blockTableRecordEntState.AppendEntity(point);
                    transactionEntState.AddNewlyCreatedDBObject(point, true);
                    progMeter.MeterProgress(); //Progress
                    // Pumping messages and redrawing after every point keeps the interface
                    // responsive, at the cost of a screen update per point.
                    System.Windows.Forms.Application.DoEvents(); //UI will be updated
                    AcAp.UpdateScreen();
                }
                
                transactionEntState.Commit();
            }
            // The meter is stopped only after the transaction has committed.
            progMeter.Stop();
            return ext;
        }

        /// <summary>
        /// Appends each entity in list order; the returned ids are not kept, so callers hold only
        /// the entity objects.
        /// </summary>
        public static void drawEntities(List<Entity> polys)
        {
            Database db = Db();

            using (Transaction transactionEntState = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTableEntState = (BlockTable)transactionEntState.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord blockTableRecordEntState = (BlockTableRecord)transactionEntState.GetObject(blockTableEntState[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                for (int i = 0; i < polys.Count; i+=1)
                {
                    ObjectId id = blockTableRecordEntState.AppendEntity(polys[i]);
                    transactionEntState.AddNewlyCreatedDBObject(polys[i], true);
                }

                transactionEntState.Commit();
            }
        }

        public static ObjectIdCollection drawFacesGradientClass(List<TriFace> polys, string layer, double minZ, double maxZ, ResultBuffer rb = null)
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            Database db = Db();
            Document doc = AcAp.DocumentManager.MdiActiveDocument;
            double min = polys.getMinZ();
            double max = polys.getMaxZ();
            double range = max - min;
            // Ensures the target layer exists before any face is assigned to it.
            Utils.makeLayer(db, layer, true, 7);
            Extents3d ext = new Extents3d();
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction transactionEntState = db.TransactionManager.StartTransaction())
                {
                    BlockTable blockTableEntState = (BlockTable)transactionEntState.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord blockTableRecordEntState = (BlockTableRecord)transactionEntState.GetObject(blockTableEntState[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    string message = "Converting Faces...";
                    int total = polys.Count;
                    int c = 0;
                    using (ProgressWindowService progressWindow = new ProgressWindowService())
                    {
                        progressWindow.SetMessage(message);
                        foreach (TriFace triFace in polys)
                        {
                            if (progressWindow.IsCancelled)
                            {
                                System.Windows.Forms.MessageBox.Show("User Cancelled");
                                // Returning here skips the commit, so the disposing transaction
                                // discards every face appended so far, and the caller gets an
                                // empty collection.
                                return new ObjectIdCollection();
                            }
                            Face face = triFace.toFace();

                            ObjectId faceId = blockTableRecordEntState.AppendEntity(face);
                            transactionEntState.AddNewlyCreatedDBObject(face, true);

                            ext.AddExtents(face.GeometricExtents);
                            // The colour depends on the face's mean elevation placed between the
                            // caller's minZ and maxZ.
                            ElevationColor color = ElevationColor.withValues(minZ, maxZ, triFace.meanZ);

                            face.Color = Teigha.Colors.Color.FromRgb(color.R, color.G, color.B);
                            face.Layer = layer;

                            if (rb != null)
                            {
                                // Each face gets its own copy of the template buffer, so appending
                                // the face ID as a 1071 long value never changes the caller's rb.
                                ResultBuffer rbAdd = new ResultBuffer(rb.AsArray());
                                rbAdd.Add(new TypedValue(1071, triFace.ID));
                                face.XData = rbAdd;
                            }

                            int nId = ids.Add(faceId);

                            c += 1;
                            // Integer truncation gives, for example, c = 3 and total = 8 as 37.5,
                            // which becomes 37 percent.
                            int percent = (int)(((double)c / (double)total) * 100.0);
                            progressWindow.UpdateProgress(percent); //Progress

                            System.Windows.Forms.Application.DoEvents(); //UI will be updated and user will have opportunity to cancel this method
                            AcAp.UpdateScreen();
                        }
                        // Forces the bar to show 100 percent, since truncation may leave the last
                        // update short.
                        progressWindow.UpdateProgress(100);
                        progressWindow.Close();
                    }

                    // Commits only after the progress window has closed, and the ids become
                    // permanent in the database only at this point.
                    transactionEntState.Commit();
                }
            }
            return ids;
        }
    }
}
