/*
 * Two editor commands gather positions from a user selection of points and block inserts, and run
 * only with a nonzero license key and with model space active. CreateConvexHullPolyline reads each
 * selected DBPoint or BlockReference position in plan, passes the list to ConvexHull.Generate, and
 * appends a closed green polyline through the returned vertices to the current space in one
 * transaction. wrapUpMain runs the same license, paper-space and three-object checks, then passes
 * the selected object ids and an offset of 0.25 to the ShrinkWrap_View dialog.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using LanlaZa.Graphics;
using CYLAVIO;
using CYLAVIO.Views.Geometry_views;
using Teigha.GraphicsInterface;
using CYLAVIO.Models;
using Db = LanlaZa.Database;

namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {

        /// <summary>
        /// Ends without changing the drawing if the selection is cancelled or holds fewer than
        /// three objects; otherwise it builds the hull polyline and commits it.
        /// </summary>
        public void CreateConvexHullPolyline()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Without a licensed key the command stops with a message before any selection is
            // asked for.
            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage("This command is only supported in CYLAVIO, for more information please see the website below." + Environment.NewLine + "www.vendor.example/cylavio");
            }
            else
            {
                // TileMode is false while a paper space layout is active, and the command works
                // only in model space.
                if (!db.TileMode)
                {
                    ed.WriteMessage("This command cannot be used when in paper space.");
                }
                else
                {
                    // The filter matches entity type names, so points and block inserts, the two
                    // kinds read below, can be picked in one selection.
                    TypedValue[] tvs = { new TypedValue((int)DxfCode.Start, "POINT,INSERT") };
                    PromptSelectionResult psr = ed.GetSelection(new SelectionFilter(tvs));
                    if (psr.Status != PromptStatus.OK)
                    {
                        return;
                    }
                    else
                    {
                        // Count is the number of selected objects, not of distinct positions, so
                        // several inserts at one spot still count toward the three.
                        if (psr.Value.Count < 3)
                        {
                            ed.WriteMessage("Please select at least 3 points");
                            return;
                        }
                        else
                        {
                            // The current space is opened for write inside this transaction, and
                            // nothing reaches the drawing unless Commit runs.
                            using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                            {
                                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                                // The polyline wrapper is disposed when this block ends, which
                                // comes after the entity has been appended and the transaction
                                // committed.
                                using (Teigha.DatabaseServices.Polyline pl = new Teigha.DatabaseServices.Polyline())
                                {
                                    List<Point2d> points = new List<Point2d>();

                                    foreach (SelectedObject so in psr.Value)
                                    {
                                        Entity en = (Entity)tr.GetObject(so.ObjectId, OpenMode.ForRead);
                                        // DBPoint and BlockReference, the kinds the filter lets
                                        // through, each give a position.
                                        if (en is DBPoint dbp)
                                        {
                                            // Z is dropped, so the hull is computed in plan and
                                            // points at different elevations but equal X and Y
                                            // give equal entries.
                                            points.Add(new Point2d(dbp.Position.X, dbp.Position.Y));
                                        }
                                        else if (en is BlockReference br)
                                        {
                                            points.Add(new Point2d(br.Position.X, br.Position.Y));
                                        }
                                    }

                                    ConvexHull convexHull = new ConvexHull();
                                    // The polyline joins the vertices in the order Generate
                                    // returns them.
                                    List<Point2d> hullPoints = convexHull.Generate(points);

                                    for (int i = 0; i < hullPoints.Count; i += 1)
                                    {
                                        // Each index equals the current vertex count, so every
                                        // vertex is appended at the end; start and end widths both
                                        // come from the class's LineWidth member.
                                        pl.AddVertexAt(i, hullPoints[i], 0, LineWidth, LineWidth);
                                    }

                                    pl.ColorIndex = 3; // 3 is a common colour index for green.
                                    // Closing the polyline adds the segment from the last vertex
                                    // back to the first, so the hull list need not repeat its
                                    // first point.
                                    pl.Closed = true;
                                    pl.LineWeight = LineWeight.LineWeight013;

                                    // The entity is first added to the space record, then
                                    // registered with the transaction so the commit keeps it.
                                    ObjectId id = btr.AppendEntity(pl);
                                    tr.AddNewlyCreatedDBObject(pl, true);

                                    tr.Commit();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers the command in the CYLAVIO group under the name SHRINKWRAP_SP as a modal
        /// command.
        /// </summary>
        [Teigha.Runtime.CommandMethod("CYLAVIO", "SHRINKWRAP_SP", null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/analysis/shrinkwrap/", "")]
        public static void wrapUpMain()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage("This command is only supported in CYLAVIO, for more information please see the website below." + Environment.NewLine + "www.vendor.example/cylavio");
            }
            else
            {
                if (!db.TileMode)
                {
                    ed.WriteMessage("This command cannot be used when in paper space.");
                }
                else
                {
                    //gets base line stuff
                    ModelPoint from = new ModelPoint(0, 0);
                    ModelPoint to = new ModelPoint(10, 10);
                    baseline baseLine = new baseline(from, to);

                    //gets point locations that will be wrapped
                    List<ModelPoint> points = new List<ModelPoint>();

                    //points are things that i will select in the selection set
                    TypedValue[] tvs = { new TypedValue((int)DxfCode.Start, "POINT,INSERT") };

                    //selects that bish
                    PromptSelectionResult psr = ed.GetSelection(new SelectionFilter(tvs));
                    if (psr.Status != PromptStatus.OK)
                    {
                        return;
                    }
                    else
                    {
                        if (psr.Value.Count < 3)
                        {
                            // Unlike the hull command there is no return here, but the else branch
                            // is skipped, so the method ends.
                            ed.WriteMessage("Please select at least 3 points");
                        }
                        else
                        {
                            // The dialog receives object ids, not positions, for every selected
                            // point and insert.
                            var plineslist = psr.Value.GetObjectIds().ToList();

                            // The offset distance is fixed at 0.25 and handed to the dialog with
                            // the ids.
                            Double offsetDist = 0.25;
                            ShrinkWrap_View frm = new ShrinkWrap_View(plineslist, offsetDist);
                            // ShowDialog is modal, so the command waits here until the dialog is
                            // closed.
                            bool? result = frm.ShowDialog();
                        }
                    }
                }
            }
        }
    }
}
