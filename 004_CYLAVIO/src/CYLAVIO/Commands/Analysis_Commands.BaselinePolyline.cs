/*
 * Two modal CAD commands share the same start: each reads the active document, stops if
 * EntryPoint.LicenseKey is false, and sets FILEDIA to 0 when it is 1. DrawBaselinePolyline reads
 * the positions of selected points and block references and fits a Models.baseline through them.
 * It measures each position against that line, orders the positions by side and by distance along
 * the line, and draws them as an open 3D polyline in model space. test1 gathers block references
 * on the MappingTable layer in the current space and feeds each one to AddConnections, building
 * one string. It copies that string to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Exception = System.Exception;
using Application = LanlaZa.ApplicationServices.Application;


namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        //---------------------------------------------------
        [CommandMethod("CYLAVIO", "CPG_SP", null, CommandFlags.Modal, null, "https://help.vendorsite.example/cylavio/docs/spcadhelp/analysis/cpg/", "")]
        //---------------------------------------------------

        public static void DrawBaselinePolyline()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;
            if (EntryPoint.LicenseKey == false)
            {
                ed.WriteMessage("\nCommand available only for SP or CF+SP CAD subscription.\n");
                return;
            }
            long FILEDIA = (long)Application.GetSystemVariable("FILEDIA");
            if (FILEDIA == 1)
            {
                Application.SetSystemVariable("FILEDIA", 0);
            }
            PromptSelectionOptions selOpts = new PromptSelectionOptions();
            TypedValue[] filList = new TypedValue[1] {
                new TypedValue((int)DxfCode.Start, "POINT,INSERT")
            };
            SelectionFilter filter = new SelectionFilter(filList);
            PromptSelectionResult selRes = ed.GetSelection(selOpts, filter);
            // Only an explicit cancel stops here; any other status goes on to read the selection
            // set.
            if (selRes.Status == PromptStatus.Cancel) return;
            SelectionSet acSSet = selRes.Value;
            // At least three selected entities are needed to fit and draw the line.
            if (acSSet.Count <= 2) {
                ed.WriteMessage("\nSelection was faulty. (Less than 3 points selected or something else wrong)");
                return;
            }
            List<Models.ModelPoint> plist = new List<Models.ModelPoint>();
            using (Transaction trans = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl = trans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                // Open the Block table record for write
                BlockTableRecord acBlkTblRec = trans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                foreach (SelectedObject acSSObj in acSSet)
                {
                    Entity ss = (Entity)trans.GetObject(acSSObj.ObjectId, OpenMode.ForRead);
                    if(ss is DBPoint)
                    {
                        DBPoint dbp = ss as DBPoint;
                        plist.Add(new Models.ModelPoint(dbp.Position.X, dbp.Position.Y, dbp.Position.Z));
                    }
                    else
                    {
                        // The selection filter admits only POINT and INSERT, so anything that is
                        // not a DBPoint is handled as a block reference.
                        BlockReference bl = ss as BlockReference;
                        plist.Add(new Models.ModelPoint(bl.Position.X, bl.Position.Y, bl.Position.Z));
                    }
                }
                Models.baseline fl = new Models.baseline(plist);
                // The Line is never added to the database and serves only for projections. It runs
                // from the baseline's point1 to point2, and its StartPoint is the origin for each
                // point's Length.
                Line l = new Line(fl.point1, fl.point2);
                foreach (Models.ModelPoint pn in plist)
                {
                    // The point is flattened to Z = 0 and projected with extend set to false.
                    // Points beyond either end therefore clamp to that endpoint, and their Length
                    // equals 0 or the full line length.
                    Point3d pntt = l.GetClosestPointTo(new Point3d(pn.x, pn.y, 0), false);
                    pn.Distance = pntt.DistanceTo(new Point3d(pn.x, pn.y, 0));
                    double x0 = pn.x;
                    double y0 = pn.y;
                    // This overwrites the distance above with A·x + B·y + C divided by sqrt(A² +
                    // B²), using the baseline coefficients. The result is signed, and only its
                    // sign is used below to choose a side.
                    pn.Distance = (fl.CoeffA * x0 + fl.CoeffB * y0 + fl.CoeffC) / Math.Sqrt(fl.CoeffA * fl.CoeffA + fl.CoeffB * fl.CoeffB);
                    pn.Length = pntt.DistanceTo(l.StartPoint);
                }
                // Sorting by position along the line sets the order in which each side is inserted
                // in the next loop.
                plist.Sort((f, s) => { return f.Length.CompareTo(s.Length); });
                LinkedList<Models.ModelPoint> polylist = new LinkedList<Models.ModelPoint>();
                foreach (Models.ModelPoint pn in plist)
                {
                    // A negative point is pushed to the front and a zero or positive point to the
                    // back. For sorted lengths 1(−), 2(+), 3(−), 4(+) the list becomes 3, 1, 2, 4.
                    // The path runs back down one side and out along the other.
                    if (pn.Distance < 0) //allocates first and second halves of input data. Note this is not YET polyline third dimension
                    {
                        LinkedListNode<Models.ModelPoint> q = polylist.AddFirst(pn);
                    }
                    else
                    {
                        LinkedListNode<Models.ModelPoint> q = polylist.AddLast(pn);
                    }
                }
                // Create a Polyline3d object
                using (Polyline3d poly3d = new Polyline3d())
                {
                    // SetDatabaseDefaults gives the new polyline the drawing's current layer,
                    // color and similar properties.
                    poly3d.SetDatabaseDefaults();
                    using (acBlkTblRec)
                    {
                        // Add the new object to the block table record
                        ObjectId id = acBlkTblRec.AppendEntity(poly3d);

                        // Loop through the list of points and add each one to the polyline
                        foreach (Models.ModelPoint pn in polylist)
                        {
                            // Each vertex takes the point's plan X and Y and gets its height from
                            // ZCoordinate.
                            Point3d pt = new Point3d(pn.x, pn.y, pn.ZCoordinate); //calc polyline height
                            using (PolylineVertex3d vertex = new PolylineVertex3d(pt))
                            {
                                ObjectId vertexId = poly3d.AppendVertex(vertex);
                            }
                        }
                        // The polyline stays open, so the last vertex does not join back to the
                        // first.
                        poly3d.Closed = false;
                    }
                }

                // Commit the transaction
                trans.Commit();
            }
        }

        //---------------------------------------------------
        [CommandMethod("CYLAVIO", "BCNT_SP", null, CommandFlags.Modal, null, "https://help.vendorsite.example/cylavio/docs/spcadhelp/analysis/bcnt/", "")]
        //---------------------------------------------------
        public static void test1()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The database comes from CurrentDocument, while the editor comes from
            // MdiActiveDocument.
            Database acCurDb = Application.DocumentManager.CurrentDocument.Database;
            Editor ed = doc.Editor;
            if (EntryPoint.LicenseKey == false)
            {
                ed.WriteMessage("\nCommand available only for SP or CF+SP CAD subscription.\n");
                return;
            }
            long FILEDIA = (long)Application.GetSystemVariable("FILEDIA");
            if (FILEDIA == 1)
            {
                Application.SetSystemVariable("FILEDIA", 0);
            }
            Editor ed1 = Application.DocumentManager.MdiActiveDocument.Editor;
            try
            {
                ObjectIdCollection bids = new ObjectIdCollection();
                string s = "";
                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);


                    // The filter tests only the layer name, so any entity type on MappingTable can
                    // be selected.
                    TypedValue[] filList = new TypedValue[1] { new TypedValue((int)DxfCode.LayerName, "MappingTable") };
                    SelectionFilter filter = new SelectionFilter(filList);

                    PromptSelectionResult selRes = ed1.GetSelection(filter);

                    if (selRes.Status != PromptStatus.OK)
                    {
                        ed.WriteMessage("\n No block found\n");
                        // Returning here disposes the transaction without committing it, and the
                        // clipboard stays unchanged.
                        return;
                    }
                    ObjectId ms = acCurDb.CurrentSpaceId;
                    ObjectId [] acObjIdArray = selRes.Value.GetObjectIds();
                    for (int i = 0; i < acObjIdArray.Length; i++)
                    {
                        ObjectId berId = acObjIdArray[i];
                        BlockReference br = tr.GetObject(berId, OpenMode.ForRead) as BlockReference;
                        // Only references owned by the current space (model or paper) are
                        // processed.
                        if (br.OwnerId.Equals(ms))
                        {
                            // Checking bids keeps any block reference from being passed to
                            // AddConnections twice.
                            if (bids.Contains(br.ObjectId) == false)
                            {
                                bids.Add(br.ObjectId);
                                // The growing string is passed in and returned each time, with
                                // "data" as the separator argument. The result therefore holds
                                // every processed reference in selection order.
                                s = AddConnections(br, "data", s);
                            }
                        }                        
                    }
                    // Only the trailing "data" separator is removed, not letters of the last value.
                    if (s.EndsWith("data")) s = s.Substring(0, s.Length - "data".Length);
                    tr.Commit();
                }
                // The clipboard is written only after the transaction commits. If AddConnections
                // throws, the catch below reports the error and nothing is copied.
                Clipboard.SetText(s);
            }
            catch (System.Exception ex)
            {
                // Any exception in the selection, the reading or the clipboard write ends the
                // command with only its message printed.
                ed.WriteMessage("\nProblem" + ex.Message);
            }
        }
    }
}
