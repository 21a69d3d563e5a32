using CadApplication = LanlaZa.ApplicationServices.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using System.ComponentModel;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class ContourBuilder
    {
        public static void RemoveContourTexts()
        {
            var doc = CadApplication.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // Using-Block, damit die Transaktion nach ihrer Abarbeitung wieder geschlossen wird
            using (doc.LockDocument())
            {
                // Auch hier die physische DB öffnen über den Transaction-Manager
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    // Model space is opened read-only; each matching text is upgraded to write
                    // only at the point of erasing it.
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(
                                                    bt[BlockTableRecord.ModelSpace],
                                                    OpenMode.ForRead);

                    foreach (ObjectId testObj in btr)
                    {
                        Entity ent = (Entity)tr.GetObject(testObj, OpenMode.ForRead);

                        // Only single-line texts are considered, and of those only ones carrying
                        // contour XData are erased, so other texts in model space survive.
                        if (ent is DBText)
                        {
                            ResultBuffer rb = ent.GetXDataForApplication(CYLAVIO.Settings.XdataApps.ContXDataApp);
                            if (rb != null)
                            {
                                ent.UpgradeOpen();
                                ent.Erase();
                            }
                        }
                    }
                    tr.Commit();
                }

                // Regen runs after the commit so the erased labels disappear from the display.
                ed.Regen();
            }
        }

        /// <summary>
        /// Returns values on the step grid from the multiple at or below start, shifted by limit,
        /// up to the multiple at or below end. Example: start 12.3, end 47.9, step 5 gives 10, 15,
        /// ..., 45. The step must be positive, or the loop never ends.
        /// </summary>
        public static List<double> BuildAlignedSteps(double start, double end, double step , double limit = 0 ) {
            List<double> numbers = new List<double>();

            // Determine the start value in multiples of step
            double initial = Math.Floor(start / step) * step;

            double rangeStart = initial + limit;
            double rangeEnd = Math.Floor(end / step) * step;
            // Adding step repeatedly in floating point drifts, so the end is compared with a
            // millionth of a step to spare; else the last grid value, meant to equal rangeEnd,
            // can land just above it and be skipped.
            for (double i = rangeStart; i <= rangeEnd + step * 1e-6; i += step)
            {
                // Rounding hides the drift: two decimals for steps below 1 or not whole,
                // whole numbers otherwise.
                numbers.Add(step < 1 || step % 1 != 0 ? Math.Round(i, 2) : Math.Round(i, 0));
            }

            return numbers;
        }

        /// <summary>
        /// Unlike BuildAlignedSteps, this steps from the whole number at or above start, so values
        /// follow start rather than multiples of step. Example: start 12.3, end 20.7, step 3 gives
        /// 13, 16, 19. If start rounds above end, the list is empty.
        /// </summary>
        public static List<double> BuildSteps(double start, double end, double step , double limit = 0 ) {
            List<double> numbers = new List<double>();

            double initial = Math.Ceiling(start);

            double rangeEnd = Math.Floor(end);
            for (double i = initial + limit; i <= rangeEnd; i += step)
            {
                numbers.Add(i);
            }

            return numbers;
        }

        /// <summary>
        /// The caller supplies the XData; its registered application must already exist in the
        /// drawing, or assigning it fails.
        /// </summary>
        public static ObjectId AddContourPolyline(Polyline pl, double minElev, int oldId, string origName, CYLAVIO.Models.Raster.ElevationColor ElevColor, ResultBuffer rb)
        {
            // Create database refs for easier code porting
            ObjectIdCollection hatchIds = new ObjectIdCollection();
            Database db = CadApplication.DocumentManager.MdiActiveDocument.Database;
            ObjectId newId = new ObjectId();


            // Start a transaction
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Open the Block table
                BlockTable acBlkTbl = (BlockTable)trans.GetObject(db.BlockTableId,
                                                                  OpenMode.ForWrite);

                // Open the Block table record Model space for write
                BlockTableRecord acBlkTblRec = (BlockTableRecord)trans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                // The polyline must be in the database before its XData is set and before its
                // ObjectId becomes valid.
                acBlkTblRec.AppendEntity(pl);
                trans.AddNewlyCreatedDBObject(pl, true);
                // Update the XData
                pl.XData = rb;
                pl.Layer = origName;

                // Set Elevation
                pl.Elevation = minElev;

                pl.Color = Teigha.Colors.Color.FromRgb(ElevColor.R, ElevColor.G, ElevColor.B);

                int numberDone = hatchIds.Add(pl.ObjectId);

                // Save the new object to the database
                trans.Commit();
                // Read after the commit; this is the id given when the polyline was appended.
                newId = pl.ObjectId;
            }
            return newId;
        }

        /// <summary>
        /// The XData records the old id as a hexadecimal string and the label under the contour
        /// application. RemoveContourTexts erases texts by checking for this application.
        /// </summary>
        public static ObjectId AddContourPolyline(Polyline pl, double minElev, int oldId, string origName, string label)
        {
            ObjectIdCollection hatchIds = new ObjectIdCollection();
            Database db = CadApplication.DocumentManager.MdiActiveDocument.Database;
            ObjectId newId = new ObjectId();
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, CYLAVIO.Settings.XdataApps.ContXDataApp));
            // Example: oldId 255 is stored as "FF".
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, String.Format("{0:X}", oldId)));
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, label));

            // Start a transaction
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Open the Block table
                BlockTable acBlkTbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);

                // Open the Block table record Model space for write
                BlockTableRecord acBlkTblRec = (BlockTableRecord)  trans.GetObject( acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                newId = acBlkTblRec.AppendEntity(pl);
                trans.AddNewlyCreatedDBObject(pl, true);
                // Update the XData
                pl.XData = rb;
                pl.Layer = origName;

                // Set Elevation
                pl.Elevation = minElev;

                int numberDone = hatchIds.Add(pl.ObjectId);

                // Save the new object to the database
                trans.Commit();
            }
            return newId;
        }

        public static Edge2 FindEdge(Edge2 closest, List<Edge2> AllSorted)
        {
            // Returns the first edge equal to closest under EdgComparer, or null if none matches.
            return AllSorted.Where(p => new EdgComparer().Equals(closest, p)).FirstOrDefault();
            
        }

        /// <summary>
        /// Returns -1 both for a null edge and for an edge that is not in the list.
        /// </summary>
        public static int IndexOfEdge(Edge2 closest, List<Edge2> AllSorted)
        {
            EdgComparer ec = new EdgComparer();
            int prevIndex = -1;
            if (closest != null)
            {
                for(int i = 0; i < AllSorted.Count; i += 1)
                {
                    if (ec.Equals(closest,AllSorted[i]))
                    {
                        prevIndex = i;
                        break;
                    }
                }
            }

            
            return prevIndex;

        }

        /// <summary>
        /// Unlike IndexOfEdge, a null closest is still passed to the comparer here.
        /// </summary>
        public static bool ContainsEdge(Edge2 closest, List<Edge2> AllSorted)
        {
            EdgComparer ec = new EdgComparer();
            bool inList = false;
            foreach(Edge2 o in AllSorted)
            {
                if (ec.Equals(closest,o))
                {
                    inList = true;
                    break;

                }
            }
            
            return inList;
        }
    }
}
