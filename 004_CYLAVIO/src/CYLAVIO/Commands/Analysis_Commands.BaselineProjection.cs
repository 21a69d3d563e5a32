/*
 * Lets the user pick point entities and block references, builds a baseline object from their
 * positions, and works out each point's signed offset from that baseline and its distance along
 * it. The points are then sorted by that distance and joined by a new 3D polyline in the current
 * space. Everything runs inside one transaction, which is committed only after the polyline and
 * its vertices have been added.
 */
using CYLAVIO.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using LanlaZa.Windows;
using LanlaZa.ApplicationServices;
using System.Windows.Forms;
using LanlaZa.EditorInput;
using LanlaZa.SmartPointer.Helper;
using System.Drawing;
using System.Windows.Media;
using CYLAVIO.ViewModels;
using Teigha.GraphicsInterface;
using CYLAVIO.Helpers;
namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        [Teigha.Runtime.CommandMethod("CYLAVIO", "CLP_SP", null, Teigha.Runtime.CommandFlags.Modal, null,
    "https://help.docs.example/cylavio/analysis/clp/", "")]
        public static void ProjectToBaseline()
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // The command stops before any selection if the license key is empty or the version
            // check fails.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage(EntryPoint.readLangValue("There is trial period over!, Please contact your reseller! -> Sample Reseller"));
                return;
            }
            else if (AutocadVersion.Is2013(db) == false)
            {
                Logger.Log(EntryPoint.readLangValue("Your lanlaZa/AutoCAD is not supported!"));
                return;
            }
            PromptSelectionOptions opts = new PromptSelectionOptions();
            // The DXF start-code filter limits the selection to POINT and INSERT entities, so the
            // loop below only has to handle those two types.
            TypedValue[] filList = new TypedValue[1] { new TypedValue((int)DxfCode.Start,
            "POINT,INSERT") };
            SelectionFilter filter = new SelectionFilter(filList);
            PromptSelectionResult selRes = ed.GetSelection(opts, filter);
            if ((selRes.Status != PromptStatus.OK)) return;
            SelectionSet selset = selRes.Value;
            // A selection of two or fewer objects is rejected with a message, so at least three
            // points always reach the baseline.
            if (selset.Count <= 2)
            {
                ed.WriteMessage(EntryPoint.readLangValue("Base line must be 3 OR more Points!"));
                return;
            }
            List<CYLAVIO.Models.ModelPoint> subps = new List<CYLAVIO.Models.ModelPoint>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                // The current space is opened for write because the polyline is appended to it
                // later in the same transaction.
                BlockTableRecord btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                foreach (SelectedObject selObj in selset)
                {
                    Entity ent = (Entity)tr.GetObject(selObj.ObjectId, OpenMode.ForRead);
                    if (ent is DBPoint)
                    {
                        DBPoint pnt = ent as DBPoint;
                        subps.Add(new CYLAVIO.Models.ModelPoint(pnt.Position.X, pnt.Position.Y, pnt.Position.Z));
                    }
                    else
                    {
                        // The filter admits points and block inserts, so anything that is not a
                        // DBPoint is a block reference and its insertion point is used.
                        BlockReference bref = ent as BlockReference;
                        subps.Add(new CYLAVIO.Models.ModelPoint(bref.Position.X, bref.Position.Y, bref.Position.Z));
                    }

                }
                CYLAVIO.Models.baseline bl = new CYLAVIO.Models.baseline(subps);
                // This line is never added to the database. It is used only to project points and
                // is disposed when the block ends.
                using (Line line = new Line(bl.point1, bl.point2))
                {
                    foreach (CYLAVIO.Models.ModelPoint po in subps)
                    {
                        // Each point is flattened to z = 0 before projection. With extend set to
                        // false, points beyond either end project onto that end of the segment.
                        Point3d pof = line.GetClosestPointTo(new Point3d(po.x, po.y, 0), false);
                        po.Distance = pof.DistanceTo(new Point3d(po.x, po.y, 0));
                        double x = po.x;
                        double y = po.y;
                        // This overwrites the unsigned distance with the signed value of the line
                        // equation. Its sign shows which side of the baseline the point lies on.
                        // For A=0, B=1, C=-2 (the line y=2), the point (5,5) gives (5-2)/1 = 3.
                        po.Distance = (bl.CoeffA * x + bl.CoeffB * y + bl.CoeffC) / Math.Sqrt(bl.CoeffA * bl.CoeffA + bl.CoeffB * bl.CoeffB);
                        po.Length = pof.DistanceTo(line.StartPoint);
                    }
                }
                // Sorting by position along the baseline puts the polyline vertices in order from
                // the start point towards the end point.
                subps.Sort((n1, n2) => n1.Length.CompareTo(n2.Length));
                if (subps.Count >= 2)
                {
                    using (Polyline3d pline = new Polyline3d())
                    {
                        pline.SetDatabaseDefaults();
                        using (btr)
                        {
                            // The polyline is appended to the space before its vertices, so
                            // AppendVertex works on an entity that is already in the database.
                            ObjectId plineId = btr.AppendEntity(pline);
                            foreach (var pt in subps)
                            {
                                // Each vertex takes x and y from the selected point and its
                                // elevation from ZCoordinate.
                                using (PolylineVertex3d vertex = new PolylineVertex3d(new Point3d(pt.x, pt.y, pt.ZCoordinate)))
                                {
                                    var id = pline.AppendVertex(vertex);
                                }
                            }
                        }
                    }
                    tr.Commit();
                }
            }
        }
    }
}
