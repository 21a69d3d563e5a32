/*
 * Lets the user pick two lines, finds where they meet when both are treated as infinite, and works
 * out the angle that bisects them at that point. The intersection and angle seed a drag jig, and
 * the jig's line is appended to model space only when the drag ends with OK. The command stops
 * early if the licence check fails, if SlotHolder114.GetEntityId returns zero, if either pick is
 * cancelled, or if the lines have no intersection.
 */
using System;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using System.Windows.Forms;
using CYLAVIO;
using CYLAVIO.JIGS;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal partial class PolylineCommands
    {
        [Teigha.Runtime.CommandMethod("CYLAVIO", "BIS_SP", null, Teigha.Runtime.CommandFlags.Modal, null, @"https://help.docs.example/cylavio/docs/spcadhelp/geometry/bis/", "Import Raster Image")]
        public static void BisectLines()
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            if (!EntryPoint.LicenseKey.isLicenced(LicenceComponents.CYLAVIO_CORE))
            {
                ed.WriteMessage(Message_EY.Get_Error_Message(23907));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == 0)
            {
                MessageBox.Show(Message_EY.Get_Error_Message(159045));
                return;
            }
            PromptEntityOptions peo_Raster = new PromptEntityOptions(Message_EY.Get_Prompt_Message(185856));
            peo_Raster.SetRejectMessage(Message_EY.Get_Prompt_Message(35398));
            // Passing true makes this an exact-class match, so only plain Line entities are
            // accepted and derived types are rejected.
            peo_Raster.AddAllowedClass(typeof(Line), true);
            PromptEntityResult res1 = ed.GetEntity(peo_Raster);
            if (res1.Status != PromptStatus.OK) return;
            PromptEntityOptions peo_Bisector = new PromptEntityOptions(Message_EY.Get_Prompt_Message(185875));
            peo_Bisector.SetRejectMessage(Message_EY.Get_Prompt_Message(185894));
            peo_Bisector.AddAllowedClass(typeof(Line), true);
            PromptEntityResult res2 = ed.GetEntity(peo_Bisector);
            if (res2.Status != PromptStatus.OK) return;
            ObjectId Object_Raster = res1.ObjectId;
            ObjectId Object_Distance = res2.ObjectId;
            using (Transaction Tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)Tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord modelSpace = Tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Line Line1 = Tr.GetObject(Object_Raster, OpenMode.ForRead) as Line;
                Line Line2 = Tr.GetObject(Object_Distance, OpenMode.ForRead) as Line;
                Point3dCollection ptcl = new Point3dCollection();
                // ExtendBoth lets lines that do not physically cross still produce a point, while
                // parallel lines produce none and are caught below.
                Line1.IntersectWith(Line2, Intersect.ExtendBoth, ptcl, IntPtr.Zero, IntPtr.Zero);
                // Points within the global tolerance are merged, and only the first remaining
                // point is used as the vertex.
                ptcl = ptcl.RemoveDuplicatesNew(Tolerance.Global);
                if (ptcl.Count == 0)
                {
                    ed.WriteMessage(Message_EY.Get_Error_Message(185915));
                    // Returning here leaves the transaction uncommitted, so nothing is written.
                    return;
                }
                Point3d refPt = ptcl[0];
                // The endpoint farther from the vertex gives each arm's direction; for a line from
                // (1,0) to (5,0) meeting at (0,0), 1 > 5 is false, so (5,0) is taken.
                Point3d Line1ExtePt = Line1.StartPoint.DistanceTo(refPt) > Line1.EndPoint.DistanceTo(refPt) ? Line1.StartPoint : Line1.EndPoint;
                Point3d Line2ExtePt = Line2.StartPoint.DistanceTo(refPt) > Line2.EndPoint.DistanceTo(refPt) ? Line2.StartPoint : Line2.EndPoint;
                double basePt_x = ptcl[0].X;
                double basePt_y = ptcl[0].Y;
                Plane plan = new Plane(new Point3d(basePt_x, basePt_y, 0), new Vector3d(0, 0, 1));
                LineSegment2d linSeg2d1 = new LineSegment2d(new Point2d(refPt.X, refPt.Y), new Point2d(Line1ExtePt.X, Line1ExtePt.Y));
                LineSegment2d linSeg2d2 = new LineSegment2d(new Point2d(refPt.X, refPt.Y), new Point2d(Line2ExtePt.X, Line2ExtePt.Y));
                double Dist1 = refPt.GetVectorTo(Line1ExtePt).AngleOnPlane(plan);
                double Dist2 = refPt.GetVectorTo(Line2ExtePt).AngleOnPlane(plan);
                double Dist = 0;
                // When the arm angles differ by π or more, the plain average points into the
                // reflex side, so π is subtracted; arms at 0.1 and 6.0 average 3.05 and give
                // -0.09, which lies between them across zero.
                if (Math.Abs(Dist1 - Dist2) >= Math.PI)
                {
                    double Dist_In = linSeg2d1.Direction.Angle;
                    Dist = (Dist_In + linSeg2d2.Direction.Angle) / 2 - Math.PI;
                }
                else
                {
                    double Dist_In = linSeg2d1.Direction.Angle;
                    // Arms at 0.5 and 1.5 give 1.0.
                    Dist = (Dist_In + linSeg2d2.Direction.Angle) / 2;
                }
                BisectJig jig = new BisectJig(ptcl[0], Dist);
                PromptResult PR = ed.Drag(jig);
                if (PR.Status == PromptStatus.OK)
                {
                    Line Line3 = jig.getSally();
                    modelSpace.AppendEntity(Line3);
                    Tr.AddNewlyCreatedDBObject(Line3, true);
                }
                Line1.Dispose();
                Line2.Dispose();
                linSeg2d1.Dispose();
                linSeg2d2.Dispose();
                // Committing is needed for the appended line to persist; after a cancelled drag it
                // writes nothing new.
                Tr.Commit();
            }
        }
    }
}
