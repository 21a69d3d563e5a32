/*
 * Provides two commands that cut a selected polyline into pieces, plus a helper that turns an
 * arc's angular span into a scaled value. CTPL_SP has the user draw a cutting polyline, splits the
 * selected polyline along it, adds the pieces to model space and erases the source. splitPoly
 * breaks a polyline at the vertex nearest a picked point into two polylines that share that
 * vertex. Both commands first stop on a zero license key or an empty database. They then make all
 * edits in one transaction that is committed only at the end, so a return inside it disposes the
 * transaction uncommitted and leaves the drawing unchanged.
 */
using LanlaZa.EditorInput;
using Singletons;
using CYLAVIO.JIGS;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO.Extensions;

namespace CYLAVIO.Commands
{
    /// <summary>
    /// Analysis Commands - ANALYSIS
    /// </summary>
    public partial class Analysis_Commands
    {
        /// <summary>
        /// These are public static fields, so each value is shared by every call in the session and
        /// any code can change it.
        /// </summary>
        public static int mpgKeywordIndex = 0;
        public static double bufferPointDistance = 0;
        public static double OffDist = 5;
        private static double tolerance = 100;

        public static void CTPL_SP()
        {
            //Get com model interface at the start of each com method
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.CurrentDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            //Check License
            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage(Constants.ERRORTAG + EntryPoint.readLangValue("ige_err_licence"));
                return;
            }

            // An approximate object count of zero means there is nothing to select, so the command
            // ends before prompting.
            var dbcount = db.ApproxNumObjects;
            if (dbcount == 0)
            {
                Utils.ShowWarningBalloon(EntryPoint.readLangValue("ige_err_entity_not_found"));
                return;
            }
            var prPoly = new PromptEntityOptions(EntryPoint.readLangValue("poly_with_param_select"));
            prPoly.SetRejectMessage(EntryPoint.readLangValue("poly_set_reject"));
            prPoly.AddAllowedClass(typeof(Polyline), false);
            var prPolyRes = ed.GetEntity(prPoly);
            if (prPolyRes.Status != PromptStatus.OK) return;
            var plId = prPolyRes.ObjectId;
            var p00 = plId.getEntity() as Polyline;
            var DIST = p00.Length;
            // A zero-length polyline cannot be split, so the user is warned before any drawing is
            // asked for.
            if (DIST == 0)
            {
                Utils.ShowWarningBalloon("The selected polyline has no length.");
                return;
            }

            //Jig polyline
            var trans = Utils.getTransForJigFromEditor(ed);
            var pJig = new PlineJig(trans);
            var newPl = PolylineCommands2.DrawPolylineInteractive();
            // A cancelled or zero-length cutting polyline ends the command before any transaction
            // is opened, so nothing needs undoing.
            if (newPl == null || newPl.Length == 0) return;

            Transaction tr = db.TransactionManager.StartTransaction();
            try
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                var ent = (Polyline)tr.GetObject(plId, OpenMode.ForRead);

                // The selected polyline is split where the drawn polyline crosses it. The
                // resulting pieces come back as a list whose Length, Normal and ConstantWidth are
                // used below.
                var ves = Utils.splitCurveByLine(ent, newPl, true);

                if (ves.Count > 1)
                {
                    // If either of the first two pieces is at least as long as the source, no real
                    // cut happened, so the command returns without committing.
                    if (ves[0].Length >= ent.Length || ves[1].Length >= ent.Length)
                    {
                        return;
                    }

                    foreach (var item in ves)
                    {
                        // The source normal and width are copied so that each piece lies in the
                        // same plane and draws like the original.
                        item.Normal = ent.Normal;
                        item.ConstantWidth = ent.ConstantWidth;

                        // Zero-length pieces are dropped rather than added to model space.
                        if (item.Length != 0)
                        {
                            btr.AppendEntity(item);
                            tr.AddNewlyCreatedDBObject(item, true);
                        }
                    }

                    // The source was opened for read, so it must be upgraded to write before it
                    // can be erased.
                    ent.UpgradeOpen();
                    ent.Erase();
                }

                // With fewer than two pieces this commits an unchanged drawing.
                tr.Commit();
            }
            finally
            {
                if (tr != null) tr.Dispose();
            }
        }

        /// <summary>
        /// Split polyline into two polylines at the vertex closest to a picked point
        /// </summary>
        [CommandMethod("CYLAVIO", "SPLT_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/analysis/splt/", "")]
        public static void splitPoly()
        {
            //Get com model interface at the start of each com method
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.CurrentDocument;
            var ed = doc.Editor;
            var db = doc.Database;

            //Check License
            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage(Constants.ERRORTAG + EntryPoint.readLangValue("ige_err_licence"));
                return;
            }

            var dbcount = db.ApproxNumObjects;
            if (dbcount <= 0)
            {
                Utils.ShowWarningBalloon(EntryPoint.readLangValue("ige_err_entity_not_found"));
                return;
            }

            try
            {
                // Select polyline to be split
                PromptEntityOptions pso = new PromptEntityOptions(EntryPoint.readLangValue("split_with_param_select"));
                pso.SetRejectMessage(EntryPoint.readLangValue("polyline_set_reject"));
                pso.AddAllowedClass(typeof(Polyline), false);

                var prPoly = ed.GetEntity(pso);
                if (prPoly.Status != PromptStatus.OK)
                    return;

                var prPnt = ed.GetPoint(EntryPoint.readLangValue("split_with_param_desired_point_msg"));
                if (prPnt.Status != PromptStatus.OK)
                    return;
                var pointSplitSP = prPnt.Value;

                Transaction tr = db.TransactionManager.StartTransaction();
                try
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    // The polyline is opened for write here because it is erased after both halves
                    // are built.
                    var pl1 = tr.GetObject(prPoly.ObjectId, OpenMode.ForWrite) as Polyline;

                    if (pl1 == null)
                    {
                        ed.WriteMessage("\nThe selected polyline could not be opened.");
                        return;
                    }

                    // The index of the vertex nearest the picked point is the split point.
                    var parameterToSplit = Utils.getCLosestVertexIndex(pl1, pointSplitSP);

                    //First polyline
                    using (var pl1Points = new Polyline())
                    {
                        // The bound is inclusive, so the split vertex ends the first polyline. For
                        // five vertices and index 2, this copies vertices 0, 1 and 2.
                        for (int i = 0; i <= parameterToSplit; i++)
                        {
                            pl1Points.AddVertexAt(i, pl1.GetPoint2dAt(i), pl1.GetBulgeAt(i), 0, 0);
                        }

                        pl1Points.ConstantWidth = pl1.ConstantWidth;
                        pl1Points.Layer = pl1.Layer;

                        btr.AppendEntity(pl1Points);
                        tr.AddNewlyCreatedDBObject(pl1Points, true);
                    }

                    // Second polyline
                    using (var pl2Points = new Polyline())
                    {
                        // This starts again at the split index, so both halves share that vertex;
                        // with the same example it copies vertices 2, 3 and 4. Passing
                        // NumberOfVertices as the index appends each vertex.
                        for (int i = parameterToSplit; i < pl1.NumberOfVertices; i++)
                        {
                            pl2Points.AddVertexAt(pl2Points.NumberOfVertices, pl1.GetPoint2dAt(i), pl1.GetBulgeAt(i), 0, 0);
                        }

                        pl2Points.ConstantWidth = pl1.ConstantWidth;
                        pl2Points.Layer = pl1.Layer;

                        btr.AppendEntity(pl2Points);
                        tr.AddNewlyCreatedDBObject(pl2Points, true);
                    }

                    // The source is erased only after both halves are in model space, inside the
                    // same transaction.
                    pl1.Erase();
                    tr.Commit();
                }
                finally
                {
                    if (tr != null) tr.Dispose();
                }
            }
            catch (System.Exception e)
            {
                // Any exception from the prompts or the transaction is reported on the command
                // line with the error tag instead of propagating.
                ed.WriteMessage(Constants.ERRORTAG + e.Message);
            }
        }

        /// <summary>
        /// Returns atan(delta / 4) times the absolute distance, where delta is the arc's end angle
        /// minus its start angle. For a distance below 100, a span over pi is replaced by its
        /// negative complement; otherwise a span under pi is increased by 2 pi. For example, start
        /// 0, end 3 pi / 2 and distance 50 give delta = -pi / 2, and atan(-0.3927) * 50 is about
        /// -18.7.
        /// </summary>
        private static double ArcParameterute(CircularArc2d ca, double distance)
        {
            var startAng = ca.StartAngle;
            var endAng = ca.EndAngle;

            var delta = endAng - startAng;

            if (distance < 100)
            {
                if (delta > Math.PI)
                {
                    delta = delta - 2 * Math.PI;
                }
            }
            else
            {
                if (delta < Math.PI)
                {
                    delta = delta + 2 * Math.PI;
                }
            }

            return Math.Atan(delta / 4) * Math.Abs(distance);
        }

    }//class
}//namespace
