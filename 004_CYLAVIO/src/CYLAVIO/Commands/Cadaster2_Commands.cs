/*
 * Runs cadastral subdivision commands. The user picks adjoining segments of a lot polyline as its
 * front and traces along that front with a jig. The lot is then cut into plots, either at a fixed
 * frontage width or, in the equal variant, into area shares. SelectFrontSegments returns the
 * picked segment indices in front order, BuildFrontLine turns them into a separate polyline,
 * TraceFrontLine lets the user trace it and shows the result as transient graphics, and the doDFG_
 * methods pass the lot and traced front to PolylineCutter. Instance fields carry transient
 * graphics and mouse-tracking state from a setup method to its event handlers, so the order of
 * those calls matters.
 */
using CYLAVIO;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = LanlaZa.ApplicationServices.Application;
using System.Windows.Forms;
using System.Collections.Generic;
using DXCADApp = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Models.Cadaster;
using System.Linq;
using CYLAVIO.DoubleClickHandler;
using CYLAVIO.Models;
using CYLAVIO.Extensions;
using Singletons;

namespace CYLAVIO.Commands
{

    /// <summary>
    /// Holds per-instance state shared between a command or setup method and the handlers it
    /// registers. Because of this, _transientGraphics must be created before TraceFrontLine or
    /// MonitorHandler use it.
    /// </summary>
    public class Cadaster2_Commands
    {


        /// <summary>
        /// Created by DivideFrontLine, DivideFrontLineEqually and HighlightPolyline. Read by
        /// TraceFrontLine, MonitorHandler and CMDCALLBACK, so it always refers to the most recent
        /// setup.
        /// </summary>
        public TransientGraphics _transientGraphics;

        /// <summary>
        /// Set by HighlightPolyline to the picked entity, together with polyLine and pStart, which
        /// MonitorHandler reads on every mouse move.
        /// </summary>
        ObjectId plineId = ObjectId.Null;
        Point3d pStart;
        /// <summary>
        /// Kept in a field so HighlightPolyline can unsubscribe the previous delegate before adding
        /// a new one, and CMDCALLBACK can remove it later.
        /// </summary>
        PointMonitorEventHandler handler;
        Polyline polyLine;


        /// <summary>
        /// Static, so the width last entered in DivideFrontLine becomes the prompt default on later
        /// runs for as long as the class stays loaded. The starting value is 2.8.
        /// </summary>
        public static double frontageWidth = 2.8d;

        /// <summary>
        /// Cuts a lot into plots along a traced front at a fixed frontage width. The steps are:
        /// license and file-size checks, segment picking, front building, tracing, a width prompt,
        /// then doDFG_CuttingAction with a 90 degree cut. Cancelling at the trace or the width
        /// prompt clears the transient preview and leaves the drawing unchanged, because the
        /// transaction is never committed.
        /// </summary>
        [CommandMethod("CYLAVIO", "DFG_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/cadaster/dfg/", "Divide a front line at a fixed perpendicular")]
        public void DivideFrontLine()
        {
            Document acDoc = DXCADApp.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor acEd = acDoc.Editor;

            // An empty license key ends the command after printing a message, before anything is
            // prompted.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                acEd.WriteMessage(Settings.XdataApps.LDS_BRIVOBEX_Msg + Settings.ProductInfo.Site);
                return;
            }

            long size = acCurDb.OriginalFileSize;
            // A database whose OriginalFileSize is zero stops the command with an alert before any
            // selection is made.
            if (size == 0)
            {
                Application.ShowAlertDialog(Settings.Cadaster_Settings.CADENTA_SP);
                return;
            }

            // The highlighter is disposed when the using block ends, whether the command finishes
            // or returns early.
            using (PolylineSegmentHighlighter highlighter = new PolylineSegmentHighlighter())
            {
                List<int> intersectPoints = SelectFrontSegments(acDoc, highlighter, out ObjectId acObjId);
                if (intersectPoints == null)
                    return;

                // Must exist before TraceFrontLine runs, since that method draws its result
                // through this object.
                _transientGraphics = new TransientGraphics();
                using (Transaction transaction = acCurDb.TransactionManager.StartTransaction())
                {
                    Polyline selected = (Polyline)transaction.GetObject(acObjId, OpenMode.ForRead);
                    // Works on a clone, so the polyline stored in the drawing, opened only for
                    // read, is never edited by the division.
                    Polyline lot = selected.Clone() as Polyline;
                    Polyline frontLine = BuildFrontLine(lot, intersectPoints);

                    Polyline tracedLine = TraceFrontLine(acEd, frontLine);
                    if (tracedLine == null)
                    {
                        _transientGraphics.DrawingManager();
                        return;
                    }

                    // A 90 degree angle reaches PolylineCutter.SplitPolylines as (90 - 90) * PI /
                    // 180 = 0 radians, so the cuts follow the front's normal.
                    double slopAngle = 90d;
                    PromptDoubleOptions widthOptions = new PromptDoubleOptions(Settings.XdataApps.Cadaster_Output_Option);
                    widthOptions.AllowZero = false;
                    widthOptions.AllowNegative = false;
                    widthOptions.DefaultValue = frontageWidth;
                    widthOptions.UseDefaultValue = true;
                    // With AllowNone and UseDefaultValue set, pressing Enter accepts
                    // frontageWidth. AllowZero and AllowNegative being false keep the width
                    // strictly positive.
                    widthOptions.AllowNone = true;

                    PromptDoubleResult widthResult = acEd.GetDouble(widthOptions);
                    if (widthResult.Status != PromptStatus.OK)
                    {
                        _transientGraphics.DrawingManager();
                        return;
                    }

                    double width = widthResult.Value;
                    // Stores the accepted width as the default for the next run of this command.
                    frontageWidth = width;
                    // Clears the traced preview before the cut plots are drawn.
                    _transientGraphics.DrawingManager();

                    SP_Polyline lotPolyline = new SP_Polyline(lot);
                    SP_Polyline frontPolyline = new SP_Polyline(tracedLine);
                    doDFG_CuttingAction(lotPolyline, frontPolyline, width, false, slopAngle);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Follows the same selection and tracing steps as DivideFrontLine, but divides by area
        /// instead of width. It asks for no width.
        /// </summary>
        public void DivideFrontLineEqually()
        {
            Document acDoc = DXCADApp.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor acEd = acDoc.Editor;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                acEd.WriteMessage(Settings.XdataApps.LDS_BRIVOBEX_Msg + Settings.ProductInfo.Site);
                return;
            }

            long size = acCurDb.OriginalFileSize;
            if (size == 0)
            {
                Application.ShowAlertDialog(Settings.Cadaster_Settings.CADENTA_SP);
                return;
            }

            using (PolylineSegmentHighlighter highlighter = new PolylineSegmentHighlighter())
            {
                List<int> intersectPoints = SelectFrontSegments(acDoc, highlighter, out ObjectId acObjId);
                if (intersectPoints == null)
                    return;

                _transientGraphics = new TransientGraphics();
                using (Transaction transaction = acCurDb.TransactionManager.StartTransaction())
                {
                    Polyline selected = (Polyline)transaction.GetObject(acObjId, OpenMode.ForRead);
                    Polyline lot = selected.Clone() as Polyline;
                    Polyline frontLine = BuildFrontLine(lot, intersectPoints);

                    Polyline tracedLine = TraceFrontLine(acEd, frontLine);
                    if (tracedLine == null)
                    {
                        _transientGraphics.DrawingManager();
                        return;
                    }

                    double slopAngle = 90d;
                    // Five parts give parts - 1 = 4 target areas, each equal to a fifth of the
                    // lot. For a lot of 1000 units the list is {200, 200, 200, 200}.
                    int parts = 5;
                    double ratio = lot.Area / parts;
                    List<double> areas = new List<double>();
                    for (int index = 0; index < parts - 1; index++)
                    {
                        areas.Add(ratio);
                    }

                    _transientGraphics.DrawingManager();

                    SP_Polyline lotPolyline = new SP_Polyline(lot);
                    SP_Polyline frontPolyline = new SP_Polyline(tracedLine);
                    // Takes the list of target areas instead of a width and starts cutting at the
                    // traced front's start point.
                    doDFG_CuttinActionByArea(lotPolyline, frontPolyline, areas, false, slopAngle);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Lets the user pick polyline segments one at a time until the selector reports no further
        /// pick. It returns the chosen segment indices arranged as a continuous run, or null when
        /// nothing was picked. acObjId comes back as the polyline of the last pick.
        /// </summary>
        private static List<int> SelectFrontSegments(Document acDoc, PolylineSegmentHighlighter highlighter, out ObjectId acObjId)
        {
            PolylineSegmentSelector acSegSel = new PolylineSegmentSelector();
            List<(ObjectId, int)> lstSegments = new List<(ObjectId, int)>();
            List<int> highlightedSegments = new List<int>();
            acObjId = ObjectId.Null;

            int mouseOnSide = Settings.XdataApps.PLOT_SIDE_None;
            // Counts accepted picks. While it is zero, the first pick is taken without any
            // adjacency checks.
            int targetPoint = 0;

            while (acSegSel.SelectSegment(acDoc))
            {
                acObjId = acSegSel.SelectedPolyLine;
                // lastIndex is the vertex count minus one. For 5 vertices it is 4.
                int lastIndex = PolylineFilters.GetVertices(acObjId).Count - 1;
                int currentIndex = acSegSel.SelectedSegment;

                // Shading goes on PLOT_SIDE_Right when GetPolylineDirection returns the default
                // direction constant, and on PLOT_SIDE_Left otherwise. It is recomputed on each
                // pick.
                mouseOnSide = (PolylineMathFixer.GetPolylineDirection(acObjId.getEntity() as Polyline) == BaseConstants.PolylineDirection_Default) ?
                Settings.XdataApps.PLOT_SIDE_Right : Settings.XdataApps.PLOT_SIDE_Left;

                if (targetPoint > 0)
                {
                    int minIndex = highlightedSegments.Min();
                    int maxIndex = highlightedSegments.Max();
                    // Picking an already highlighted segment again is ignored, not toggled off.
                    if (highlightedSegments.Contains(currentIndex))
                        continue;

                    // Caps the run at lastIndex segments. With 5 vertices, at most 4 segments are
                    // accepted, and later picks are skipped.
                    if (highlightedSegments.Count >= lastIndex)
                        continue;

                    // A pick is accepted when it sits next to the current lowest or highest index
                    // or next to any chosen index. It is also accepted when index 0 follows a run
                    // ending at lastIndex, or when the pick is lastIndex itself. With {1,2} chosen
                    // and lastIndex 6, picking 3 or 0 is accepted, and picking 5 is skipped.
                    bool isNeighbour = Math.Abs(currentIndex - minIndex) == 1
                        || Math.Abs(currentIndex - maxIndex) == 1
                        || (currentIndex == 0 && maxIndex == lastIndex)
                        || highlightedSegments.Contains(currentIndex - 1)
                        || highlightedSegments.Contains(currentIndex + 1)
                        || currentIndex == lastIndex;

                    if (!isNeighbour)
                        continue;
                }

                lstSegments.Add((acObjId, currentIndex));
                highlighter.SetSegmentHighlight(acObjId, currentIndex, mouseOnSide);
                Application.UpdateScreen();
                targetPoint += 1;
                highlightedSegments.Add(currentIndex);
            }

            if (lstSegments.Count == 0)
                return null;

            // Sorting puts the indices in ascending order so that the gap search and the rotation
            // below can read them in sequence.
            highlightedSegments.Sort();

            // A result of -1 means the sorted indices form one run. Any other value is the list
            // position after which the run wraps around.
            int gapIndex = highlightedSegments.GetGapIndex();
            List<int> intersectPoints = new List<int>();
            // Rotates the list so the run starts just after the gap. If the sorted list is [0,1,4]
            // and the gap index is 1, the result is [4,0,1], which starts at the segment before
            // the wrap.
            if (gapIndex != -1)
            {
                for (int index = gapIndex + 1; index < highlightedSegments.Count; index++)
                {
                    intersectPoints.Add(highlightedSegments[index]);
                }
                for (int index = 0; index <= gapIndex; index++)
                {
                    intersectPoints.Add(highlightedSegments[index]);
                }

                foreach (int acIndex in intersectPoints)
                    Console.WriteLine(acIndex.ToString() + Settings.XdataApps.DINTER_Msg3);
            }
            else
            {
                foreach (int acIndex in highlightedSegments)
                    intersectPoints.Add(acIndex);
            }

            return intersectPoints;
        }

        /// <summary>
        /// Builds a new open polyline from the given segments of lot, in list order. It adds one
        /// vertex per segment plus the end vertex of the last segment, so two line segments [2,3]
        /// give the vertices start2, start3 and end3.
        /// </summary>
        private static Polyline BuildFrontLine(Polyline lot, List<int> segments)
        {
            Polyline frontLine = new Polyline();
            // Starts at the origin. It is only read when an arc segment is met, to tell which arc
            // end joins the previous segment.
            Point3d previousPoint = default(Point3d);

            foreach (int segment in segments)
            {
                // A line segment contributes its start point with zero bulge. An arc segment
                // contributes a vertex carrying its bulge.
                if (lot.GetSegmentType(segment) == SegmentType.Line)
                {
                    LineSegment3d line = lot.GetLineSegmentAt(segment);
                    frontLine.AddVertexAt(frontLine.NumberOfVertices, new Point2d(line.StartPoint.X, line.StartPoint.Y), 0, 0, 0);
                    previousPoint = line.StartPoint;
                }
                else
                {
                    CircularArc3d arc = lot.GetArcSegmentAt(segment);
                    previousPoint = AddArcVertex(frontLine, arc, lot.GetBulgeAt(segment), previousPoint);
                }
            }

            // Closes the front with the far end of the last segment. Without this step the final
            // segment would have no end vertex.
            int lastSegment = segments.Last();
            if (lot.GetSegmentType(lastSegment) == SegmentType.Line)
            {
                LineSegment3d line = lot.GetLineSegmentAt(lastSegment);
                frontLine.AddVertexAt(frontLine.NumberOfVertices, new Point2d(line.EndPoint.X, line.EndPoint.Y), 0, 0, 0);
            }
            else
            {
                CircularArc3d arc = lot.GetArcSegmentAt(lastSegment);
                AddArcVertex(frontLine, arc, lot.GetBulgeAt(lastSegment), previousPoint);
            }

            return frontLine;
        }

        /// <summary>
        /// Adds one vertex for an arc segment. If the arc's start point lies within 1e-6 of
        /// previousPoint, the arc's end point is added instead of its start. For example, a
        /// previousPoint of (10,0) and an arc starting at (10,0) add the arc end. The return value
        /// is always the arc's start point.
        /// </summary>
        private static Point3d AddArcVertex(Polyline frontLine, CircularArc3d arc, double bulge, Point3d previousPoint)
        {
            Vector3d offset = arc.StartPoint - previousPoint;
            Point3d vertex = offset.Length <= 1e-6 ? arc.EndPoint : arc.StartPoint;
            frontLine.AddVertexAt(frontLine.NumberOfVertices, new Point2d(vertex.X, vertex.Y), bulge, 0, 0);
            return arc.StartPoint;
        }

        /// <summary>
        /// Asks for a side point, then runs TracePolylineJig over a clone of the front. It returns
        /// the traced polyline drawn in colour index 1, or null if the point prompt or the drag is
        /// cancelled. The traced line is also shown through _transientGraphics, which the caller
        /// must already have created.
        /// </summary>
        private Polyline TraceFrontLine(Editor acEd, Polyline frontLine)
        {
            PromptPointOptions ppo = new PromptPointOptions(Settings.XdataApps.Cadaster_Side_Option);
            PromptPointResult ppr = acEd.GetPoint(ppo);
            if (ppr == null || ppr.Status != PromptStatus.OK)
                return null;

            List<Point2d> points = new List<Point2d>();
            List<double> bulges = new List<double>();

            // The clone given to the jig is disposed at the end of this block. Only the copied
            // vertices and bulges are used afterwards.
            using (Polyline clonedFront = frontLine.Clone() as Polyline)
            {
                SplitPolyline.TracePolylineJig aipd = new SplitPolyline.TracePolylineJig(clonedFront, ppr.Value, points, bulges);
                if (acEd.Drag(aipd).Status == PromptStatus.OK)
                {
                    using (Polyline POLYLINE = aipd.TracePolyline)
                    {
                        // Lists are replaced by the jig result only when the drag ends with OK; a
                        // cancelled drag returns null.
                        points = new List<Point2d>();
                        bulges = new List<double>();
                        // Copies each vertex with its bulge, so any arcs in the trace carry over
                        // into tracedLine.
                        for (int i = 0; i < POLYLINE.NumberOfVertices; i++)
                        {
                            points.Add(POLYLINE.GetPoint2dAt(i));
                            bulges.Add(POLYLINE.GetBulgeAt(i));
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            Polyline tracedLine = new Polyline();
            // With no traced points an empty polyline is still returned and drawn, so callers get
            // null only when the side point prompt or the drag is cancelled.
            if (points.Count > 0)
            {
                for (int i = 0; i < points.Count; i++)
                    tracedLine.AddVertexAt(i, points[i], bulges[i], 0, 0);
                tracedLine.ColorIndex = 1;
            }

            _transientGraphics.UpdateTransientPolyline(tracedLine);
            return tracedLine;
        }

        /// <summary>
        /// Asks for a polyline and a point, then places model-space MText at that point containing
        /// the polyline's layer name. Pressing Enter or cancelling at either prompt returns before
        /// a transaction starts.
        /// </summary>
        [CommandMethod("LGD_SP")]
        public static void WriteLegalDiscription()
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            var acEd = adoc.Editor;

            PromptEntityOptions peo =
                new PromptEntityOptions("\nSELECT LOT FEATURIES");
            peo.SetRejectMessage("\nSElECT CLOG");
            // Passing true also accepts classes derived from Polyline.
            peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), true);
            peo.AllowNone = true;

            PromptEntityResult selectedobject = acEd.GetEntity(peo);
            if (selectedobject.Status != PromptStatus.OK)
                return;

            ObjectId id = selectedobject.ObjectId;
            PromptPointOptions ppo =
                new PromptPointOptions("\nEnter middle point for text");
            PromptPointResult ptres = acEd.GetPoint(ppo);
            if (ptres.Status != PromptStatus.OK)
                return;

            Point3d pt = ptres.Value;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl =
                    tr.GetObject(db.BlockTableId, OpenMode.ForRead)
                                                        as BlockTable;

                BlockTableRecord acBlkTblRec =
                    tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                OpenMode.ForWrite) as BlockTableRecord;

                Polyline pline = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                // If the opened object is not a Polyline, a message is written instead. The
                // transaction still commits, but nothing has been added.
                if (pline != null)
                {
                    string polyLayerName = pline.Layer;


                    // Create a single-line text object
                    MText acMText = new MText();
                    acMText.Location = pt;
                    acMText.Rotation = BaseConstants.DefaultValue_0;
                    acMText.Contents = polyLayerName;
                    // Uses no rotation and the default font size as the height.
                    acMText.TextHeight = DXDefaults.DefaultFontSize;

                    ObjectId acDbTextOId = acBlkTblRec.AppendEntity(acMText);
                    tr.AddNewlyCreatedDBObject(acMText, true);

                }
                else
                    acEd.WriteMessage(Settings.XdataApps.DINTER_Msg2);

                tr.Commit();
            }
        }



        /// <summary>
        /// Does the same labelling as WriteLegalDiscription for a polyline id supplied by the
        /// caller, so only the text position is prompted. It takes its own document lock around the
        /// transaction.
        /// </summary>
        public static void writeLGD_Method(ObjectId id
                                  )
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            var acEd = adoc.Editor;

            PromptPointOptions ppo =
                new PromptPointOptions("\nEnter middle point for text");
            PromptPointResult ptres = acEd.GetPoint(ppo);
            if (ptres.Status != PromptStatus.OK)
                return;

            Point3d pt = ptres.Value;
            using (DocumentLock docLock = adoc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl =
                    tr.GetObject(db.BlockTableId, OpenMode.ForRead)
                                                        as BlockTable;

                BlockTableRecord acBlkTblRec =
                    tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                OpenMode.ForWrite) as BlockTableRecord;

                Polyline pline = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                if (pline != null)
                {
                    string polyLayerName = pline.Layer;


                    // Create a single-line text object
                    MText acMText = new MText();
                    acMText.Location = pt;
                    acMText.Rotation = BaseConstants.DefaultValue_0;
                    acMText.Contents = polyLayerName;
                    acMText.TextHeight = DXDefaults.DefaultFontSize;

                    ObjectId acDbTextOId = acBlkTblRec.AppendEntity(acMText);
                    tr.AddNewlyCreatedDBObject(acMText, true);

                }
                else
                    acEd.WriteMessage(Settings.XdataApps.DINTER_Msg2);

                tr.Commit();
            }
        }

        /// <summary>
        /// Repeatedly asks for a polyline and a start point and runs TracePolylineJig on a clone.
        /// Each successful drag replaces the accumulated points and bulges. When any prompt is
        /// cancelled the loop ends, and the last trace, if one exists, is saved to model space in
        /// colour index 1.
        /// </summary>
        public void TraceAndSplitPolyline()
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            var ed = adoc.Editor;
            List<Point2d> points = new List<Point2d>();
            // Holds one bulge per entry in points, at the same index, so both lists are always
            // filled and cleared together.
            List<double> xy = new List<double>();
            // This local instance is separate from the _transientGraphics field and is disposed
            // when the method ends.
            using (TransientGraphics _transientGraphics = new TransientGraphics())
            {
                while (true)
                {

                    // Shows the trace from the previous pass as a red preview before asking for
                    // the next polyline.
                    if (points.Count > 0)
                    {
                        using (Polyline polyline = new Polyline())
                        {
                            for (int i = 0; i < points.Count; i++)
                                polyline.AddVertexAt(i, points[i], xy[i], BaseConstants.DefaultValue_0, BaseConstants.DefaultValue_0);
                            polyline.ColorIndex = 1;
                            polyline.ConstantWidth = BaseConstants.DefaultValue_0;
                            _transientGraphics.UpdatePolylineSegment(polyline);
                        }
                    }
                    ed.ClearSelection();
                    PromptEntityOptions entityOptions =
                        new PromptEntityOptions("\nselect");

                    entityOptions
                        .SetRejectMessage("SELECT POLYLINE");
                    entityOptions.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), true);

                    PromptEntityResult prompt = ed.GetEntity(entityOptions);


                    // Cancelling at either prompt leaves the loop and keeps whatever trace was
                    // made last.
                    if (prompt.Status != PromptStatus.OK)
                        break;

                    PromptPointOptions ppo =
                        new PromptPointOptions(Settings.XdataApps.LOTACT_S_OPT5
                                                    + Settings.XdataApps.LOTACT_S_OPT6);

                    PromptPointResult resPt = ed.GetPoint(ppo);

                    if (resPt.Status != PromptStatus.OK)
                        break;

                    Point3d pt = resPt.Value;
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        Polyline selected = tr.GetObject(prompt.ObjectId, OpenMode.ForRead) as Polyline;
                        using (Polyline cloned = selected.Clone() as Polyline)
                        {
                            // The jig receives the current lists, and they are refilled from the
                            // jig's polyline only when the drag returns OK.
                            SplitPolyline.TracePolylineJig aipd = new SplitPolyline.TracePolylineJig(cloned, pt, points, xy);
                            PromptResult dragResult = ed.Drag(aipd);
                            if (dragResult.Status == PromptStatus.OK)
                            {
                                using (Polyline traced = aipd.TracePolyline)
                                {
                                    points.Clear();
                                    xy.Clear();
                                    for (int i = 0; i < traced.NumberOfVertices; i++)
                                    {
                                        points.Add(traced.GetPoint2dAt(i));
                                        xy.Add(traced.GetBulgeAt(i));
                                    }
                                }
                            }
                        }

                        tr.Commit();
                    }

                }

                // Nothing is written if no drag ever succeeded.
                if (points.Count > BaseConstants.IntDefault_Zero)
                {
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        BlockTable acBlkTbl =
                                        tr.GetObject(db.BlockTableId, OpenMode.ForRead)
                                                                            as BlockTable;

                        BlockTableRecord acBlkTblRec =
                                        tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                                    OpenMode.ForWrite) as BlockTableRecord;


                        Polyline pline = new Polyline();
                        for (int i = 0; i < points.Count; i++)
                            pline.AddVertexAt(i, points[i], xy[i], BaseConstants.DefaultValue_0, BaseConstants.DefaultValue_0);

                        pline.ColorIndex = 1;
                        pline.ConstantWidth = BaseConstants.DefaultValue_0;
                        ObjectId plineId = acBlkTblRec.AppendEntity(pline);
                        tr.AddNewlyCreatedDBObject(pline, true);
                        pline.Dispose();
                        tr.Commit();
                    }
                }
            }

        }

        /// <summary>
        /// Divides the lot by area, starting at the front's start point. It computes a cut line
        /// there with ComputeCutLine at the given angle and stops if none is found. Otherwise it
        /// passes the lot, that cut line and the area list to SplitPolylineByCutLine with a final
        /// argument of 5.
        /// </summary>
        public static void doDFG_CuttinActionByArea(
                                                  SP_Polyline lot,
                                                   SP_Polyline fe,
                                                   List<double> areas,
                                                   bool adjust,
                                                   double angle = 90d)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Point3dCollection points = new Point3dCollection();
            // The filter pairs the lot xdata application name with the HEADER string. These are
            // the xdata values that drawn plots receive.
            ResultBuffer rbFilter = new ResultBuffer();
            rbFilter.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName,
                                        Settings.XdataApps.LOT_SD_XDataAppName));
            rbFilter.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString,
                                        Settings.XdataApps.HEADER));

            var filter = rbFilter;

            List<SP_Polyline> data = [];

            var firstPoint = fe.StartPoint;
            var ratioPoint = firstPoint;

            CutLine cut_line1 = PolylineCutter.ComputeCutLine(ratioPoint, lot, fe, firstPoint, angle);

            if (cut_line1 == null)
                return;

            data = PolylineCutter.SplitPolylineByCutLine(lot, cut_line1, areas, firstPoint, 5);

        }

        /// <summary>
        /// Divides the lot at the fixed width fw along the front. It first gets division points
        /// along the front, splits the lot through them, and reports the first and last plot areas.
        /// When adjust is true it recomputes the division from a shifted start point. Finally it
        /// draws every resulting plot on the plot boundary layer.
        /// </summary>
        public static void doDFG_CuttingAction(
                                                   SP_Polyline lot,
                                                   SP_Polyline fe,
                                                   double fw,
                                                   bool adjust,
                                                   double angle = 90d)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Point3dCollection points = new Point3dCollection();
            ResultBuffer rbFilter = new ResultBuffer();
            rbFilter.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, Settings.XdataApps.LOT_SD_XDataAppName));
            rbFilter.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, Settings.XdataApps.HEADER));

            var filter = rbFilter;



            List<SP_Polyline> data = [];

            using (Polyline fixedFrontage = fe.getPolyline(default(bool)))
            {
                double Width = fw;
                // Division points come from GetArcSegmentLengths, with fw as the spacing and 0 as
                // the start distance.
                points = fixedFrontage.GetArcSegmentLengths(Width, 0d);
            }

            var firstPoint = fe.StartPoint;

            // SplitPolylines turns its cuts from the front's normal by an angle in radians, so the
            // angle to the front, in degrees, goes in as its difference from 90 in radians.
            data = PolylineCutter.SplitPolylines(points, lot, fe, firstPoint, (90d - angle) * Math.PI / 180d);

            // With fewer pieces than Limits.MaximumLimit, an alert is shown and nothing is drawn.
            if (data.Count < Limits.MaximumLimit)
            {
                Application.ShowAlertDialog(Settings.XdataApps.DINTER_Msg3);
            }
            else
            {
                var areaOne = data.First().getArea();
                var areaTwo = data.Last().getArea();
                ed.WriteMessage(Settings.XdataApps.TEST_Msg1,
                               areaOne, areaTwo);


                // The first division point is the default start for the adjusted pass.
                var point1 = points[0];
                if (adjust)
                {
                    data = [];
                    CutLine cut_line1 = PolylineCutter.ComputeCutLine(point1, lot, fe, firstPoint, angle);
                    if (cut_line1 == null)
                        return;

                    ed.WriteMessage(Settings.XdataApps.TEST_Msg4,
                     cut_line1.StartPoint.X, cut_line1.StartPoint.Y);
                    ed.WriteMessage(Settings.XdataApps.TEST_Msg4,
                     cut_line1.EndPoint.X, cut_line1.EndPoint.Y);
                    ed.WriteMessage(Settings.XdataApps.TEST_Msg2,
                     firstPoint.X, firstPoint.Y);

                    // A cut line whose start and end agree within 1e-6 on both X and Y has zero
                    // length. It ends the command with a message before any plots are drawn.
                    if (cut_line1 != null
                        && Math.Abs(cut_line1.StartPoint.X - cut_line1.EndPoint.X) < 1e-6
                        && Math.Abs(cut_line1.StartPoint.Y - cut_line1.EndPoint.Y) < 1e-6)
                    {
                        ed.WriteMessage(Settings.XdataApps.DINTER_Msg8);
                        return;
                    }

                    // Targets the average of the first and last plot areas. For areas of 300 and
                    // 180 the target is 240.
                    var half = (areaOne + areaTwo) / 2d;
                    List<double> arealays = new List<double>() { half };

                    data = PolylineCutter.SplitPolylineByCutLine(lot, cut_line1, arealays, firstPoint, 5);

                    // The line from CalculateCuttinPolyline is intersected with the front
                    // polyline, extended where needed. The first intersection, when there is one,
                    // becomes the new start of the width division.
                    CutLine cut_line2 = PolylineCutter.CalculateCuttinPolyline(lot, cut_line1, half, firstPoint, 2d);
                    Line cutLine = new Line(cut_line2.StartPoint, cut_line2.EndPoint);

                    Polyline editLot = fe.getPolyline(default(bool));
                    Point3dCollection intersections = new Point3dCollection();
                    editLot.IntersectWith(cutLine, Intersect.ExtendThis, intersections, IntPtr.Zero, IntPtr.Zero);

                    if (intersections.Count > 0)
                        point1 = intersections[0];

                    points = new Point3dCollection();

                    using (Polyline cloneFe = fe.getPolyline(default(bool)))
                    {
                        double Width = fw;
                        // Converts the new start point into a distance along the front, so the
                        // division is repeated from there instead of from distance 0.
                        double startDistance = cloneFe.GetDistAtPoint(point1);
                        ed.WriteMessage(Settings.XdataApps.TEST_Msg3, startDistance);
                        points = cloneFe.GetArcSegmentLengths(Width, startDistance);
                        data = PolylineCutter.SplitPolylines(points, lot, fe, firstPoint, (90d - angle) * Math.PI / 180d);
                    }
                }

                // Every plot is drawn on the boundary layer with the xdata filter; plots smaller
                // than the minimum area go through HandleError, which draws them in red.
                foreach (SP_Polyline area in data)
                {
                    if (area.getArea() < Settings.XdataApps.INDI_PLOT_MIN_AREA)
                        area.HandleError(Settings.Cadaster_Settings.PLOT_BOUNDARY, filter);
                    else
                        area.getPolyline(true).AppendXData(Settings.Cadaster_Settings.PLOT_BOUNDARY, filter);
                }


            }

        }
        #region Mouse moniotoring action
        /// <summary>
        /// Each call adds another subscription of MyPointMonitor. RemovePointMonitor takes off one
        /// subscription per call.
        /// </summary>
        public void AddPointMonitor()
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            var ed = adoc.Editor;
            ed.PointMonitor += MyPointMonitor;
        }


        /// <summary>
        /// On each cursor move over an entity, appends the layer of the first object in the first
        /// picked path to the tooltip. Any exception is shown in a message box instead of being
        /// raised.
        /// </summary>
        public void MyPointMonitor(object sender, PointMonitorEventArgs e)
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            var ed = adoc.Editor;
            if (e.Context == null)
                return;


            // Check the resulting selection set in tooltip
            var fullPath = e.Context.GetPickedEntities();
            // Moves over empty space add no tooltip text and open no transaction.
            if (fullPath.Length > BaseConstants.IntDefault_Zero)
            {
                // Tooltip grip information
                try
                {

                    using (Transaction transaction = db.TransactionManager.StartTransaction())
                    {
                        Entity entity = transaction.GetObject(fullPath.First().GetObjectIds().First(), OpenMode.ForRead) as Entity;
                        e.AppendToolTipText(Settings.XdataApps.PlotMsg + entity.Layer);
                        transaction.Commit();
                    }
                }
                catch (System.Exception ex)
                {
                    DialogResult result = MessageBox.Show(ex.ToString());
                }

            }

        }

        public void RemovePointMonitor()
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            var ed = adoc.Editor;
            ed.PointMonitor -= MyPointMonitor;

        }

        /// <summary>
        /// Sets up the rubber-band preview. It stores the picked entity and a start point, then
        /// subscribes MonitorHandler to cursor moves and ecpp to CommandEnded. Both are removed
        /// first, so repeated calls leave at most one subscription of each per instance.
        /// </summary>
        public void HighlightPolyline()
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = adoc.Editor;

            try
            {
                PromptEntityResult getentity =
                                    ed.GetEntity(Settings.XdataApps.TEST_Msg1);

                if (getentity.Status != PromptStatus.OK)
                    return;

                plineId = getentity.ObjectId;
                // The entity is cast to Polyline, and MonitorHandler clones this value on every
                // move.
                polyLine = plineId.getEntity() as Teigha.DatabaseServices.Polyline;


                PromptPointResult getBranchPoint =
                                   ed.GetPoint(Settings.XdataApps.BRANCHCHECK_MSG1);

                if (getBranchPoint.Status != PromptStatus.OK)
                    return;

                pStart = getBranchPoint.Value;
                // Replaces the shared preview object that MonitorHandler draws into and that
                // CMDCALLBACK later disposes.
                _transientGraphics = new TransientGraphics();

                ed.PointMonitor -= handler;
                handler = new PointMonitorEventHandler(MonitorHandler);
                ed.PointMonitor += handler;
                adoc.CommandEnded -= ecpp;
                adoc.CommandEnded += ecpp;

                ed.WriteMessage(Settings.XdataApps.TEST_MSG4);

            }
            catch (Teigha.Runtime.Exception ex)
            {
                ed.WriteMessage(Settings.Cadaster_Settings.ErrorWhileMouseMove +
                                        ex.Message);
            }
        }


        /// <summary>
        /// On every cursor move, clones the stored polyline, finds the closest point to the raw
        /// cursor position with the curve treated as extended, and redraws the preview from pStart
        /// to that point. The clone is disposed even if the drawing call throws.
        /// </summary>
        private void MonitorHandler(object s, PointMonitorEventArgs e)
        {
            var adoc = Application.DocumentManager.MdiActiveDocument;
            var db = adoc.Database;
            if (e.Context == null)
                return;
            Point3d pEnd = e.Context.RawPoint;

            Polyline pline = polyLine.Clone() as Teigha.DatabaseServices.Polyline;

            try
            {
                var targetVertex = pline.GetClosestPointTo(pEnd, true);


                _transientGraphics.UpdatePolylineSegment(pline, pStart, targetVertex);

            }
            finally
            {
                if (pline != null)
                    pline.Dispose();
            }
        }


        /// <summary>
        /// Runs when any command ends in the active document after HighlightPolyline. The first
        /// such command ends the preview.
        /// </summary>
        private void ecpp(object s, CommandEventArgs e)
        {
            CMDCALLBACK(Application.DocumentManager.MdiActiveDocument.Editor);
        }
        /// <summary>
        /// Tears down in this order: stop cursor events, clear the preview, dispose the graphics,
        /// then unsubscribe itself. This means the next command end does nothing further.
        /// </summary>
        private void CMDCALLBACK(Editor ed)
        {
            ed.PointMonitor -= handler;
            _transientGraphics.DrawingManager();
            _transientGraphics.Dispose();
            DXCADApp.DocumentManager.MdiActiveDocument.CommandEnded -= ecpp;
        }
        #endregion

    }
}
