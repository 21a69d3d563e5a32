/*
 * Draws geometry into the active drawing from survey points, selections and line records: a
 * polyline through the vertices that ConvexHull.Generate returns, an outline refined by splitting
 * long hull edges, circles or their combined boundary, a new layout with a fitted viewport, and
 * tables summarising block references or line records. The outline refinement is a chain.
 * DrawBaselineProfile builds the hull edges and calls SplitLongBaselines repeatedly. That method
 * divides an edge at a point picked through ProjectPointsOntoBaseline, which depends on
 * ComputeBaselineAngle and IsPointOnSegment. The ModelPoint objects given to the projection are
 * written to, so each one keeps the Distance and Length of the last projection that saw it.
 */
using CYLAVIO;
using CYLAVIO.ViewModels.Geometry_VMs;
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models;
using CYLAVIO.Models.PointGroup;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class SectionDrawing
    {
        /// <summary>
        /// Converts each CogoPoint to a 2D point, passes the list to ConvexHull.Generate and draws
        /// one polyline through the returned vertices in the current space. A single progress
        /// window covers both the collection pass and the vertex pass. Cancelling in either pass
        /// returns at once; the transaction is then disposed without Commit, so no partial polyline
        /// reaches the drawing.
        /// </summary>
        public static void DrawConvexHullPolyline(List<CogoPoint> cogoPoints)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (ProgressWindowService progress = new ProgressWindowService())
            {
                progress.SetMessage(SlotHolder076.FormatValue(StringTable.ReadInternedString(125663)));
                List<Point2d> points = new List<Point2d>();
                // total is the divisor for the first progress phase; an empty list never enters
                // the loop, so the division below never runs with a zero count.
                int total = cogoPoints.Count;
                int processed = ResourceConstants.ReadInt32(62536);
                foreach (CogoPoint cogoPoint in cogoPoints)
                {
                    if (progress.IsCancelled)
                        return;
                    // Easting becomes X and Northing becomes Y, so the hull is computed in plan
                    // and any elevation is dropped.
                    points.Add(new Point2d(cogoPoint.Easting, cogoPoint.Northing));
                    processed += ResourceConstants.ReadInt32(62540);
                    // Progress is the processed fraction times a stored scale; after 50 of 200
                    // points the fraction is 0.25. The cast to double before dividing avoids
                    // integer division, which would give 0 until the last point.
                    progress.UpdateProgress((int)((double)processed / total * ResourceConstants.ReadDouble(62544)));
                }

                CYLAVIO.Commands.ConvexHull hull = new CYLAVIO.Commands.ConvexHull();
                List<Point2d> hullPoints = hull.Generate(points);
                // A null hull, or one whose vertex count equals a stored value, is reported and
                // nothing is drawn. The ternary keeps Count from being read on a null list.
                if (hullPoints == null ? ResourceConstants.ReadInt32(62556) != 0 : hullPoints.Count == ResourceConstants.ReadInt32(62552))
                {
                    SlotHolder046.ReportError(StringTable.ReadInternedString(125672));
                    return;
                }

                // The document stays locked and the transaction open for every write below; both
                // are released in reverse order when the using blocks end.
                using (doc.LockDocument())
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // The polyline goes into whichever space is current, unlike
                    // DrawBaselineProfile, which always writes to model space.
                    BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, (OpenMode)ResourceConstants.ReadInt32(62560));
                    using (Polyline polyline = new Polyline())
                    {
                        // The vertex index equals the list position, so vertices are added in the
                        // order the hull returned them; the start index and step are stored
                        // values.
                        for (int count = hullPoints.Count, index = ResourceConstants.ReadInt32(62564); index < count; index += ResourceConstants.ReadInt32(62604))
                        {
                            // A cancel here returns before the polyline is appended and before
                            // Commit, so the drawing is left unchanged.
                            if (progress.IsCancelled)
                                return;
                            polyline.AddVertexAt(index, hullPoints[index], ResourceConstants.ReadDouble(62568), ResourceConstants.ReadDouble(62576), ResourceConstants.ReadDouble(62584));
                            // The second phase adds the vertex fraction times a stored span to a
                            // stored base, so its progress is not reported from the fraction
                            // alone.
                            progress.UpdateProgress(ResourceConstants.ReadInt32(62592) + (int)((double)index / count * ResourceConstants.ReadDouble(62596)));
                        }
                        polyline.Closed = ResourceConstants.ReadInt32(62608) != 0;
                        // SetDatabaseDefaults runs before ColorIndex is set, so the defaults do
                        // not overwrite the explicit colour index assigned next.
                        polyline.SetDatabaseDefaults();
                        polyline.ColorIndex = ResourceConstants.ReadInt32(62612);
                        space.AppendEntity(polyline);
                        // Registering the appended polyline with the transaction is what lets
                        // Commit keep it.
                        tr.AddNewlyCreatedDBObject(polyline, ResourceConstants.ReadInt32(62616) != 0);
                    }
                    tr.Commit();
                }
                // Close is reached only on the normal path; after an early return the window is
                // released by the using block's Dispose.
                progress.Close();
            }
        }

        /// <summary>
        /// Builds a hull outline from the selected points and block insertions, then uses
        /// ShaveValue to choose which edges are refined. Each hull edge longer than a limit is
        /// split repeatedly at a projected point until its pieces stop changing in number. The
        /// pieces of all edges, kept in edge order, go to BuildPolyline, and the result is appended
        /// to model space.
        /// </summary>
        public static void DrawBaselineProfile(ShrinkWrapVM viewModel)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            List<ModelPoint> modelPoints = new List<ModelPoint>();
            List<Point2d> points = new List<Point2d>();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Only DBPoint and BlockReference entities contribute; any other selected type is
                // skipped without notice. Both lists receive the same X and Y: points feeds the
                // hull, and modelPoints is the candidate set for splitting edges.
                foreach (ObjectId id in viewModel.SelectedIds)
                {
                    Entity entity = (Entity)tr.GetObject(id, (OpenMode)ResourceConstants.ReadInt32(62620));
                    if (entity is DBPoint)
                    {
                        DBPoint dbPoint = (DBPoint)entity;
                        points.Add(new Point2d(dbPoint.Position.X, dbPoint.Position.Y));
                        modelPoints.Add(new ModelPoint(dbPoint.Position.X, dbPoint.Position.Y));
                    }
                    else if (entity is BlockReference)
                    {
                        BlockReference blockRef = entity as BlockReference;
                        points.Add(new Point2d(blockRef.Position.X, blockRef.Position.Y));
                        modelPoints.Add(new ModelPoint(blockRef.Position.X, blockRef.Position.Y));
                    }
                }
                // Nothing was changed in this transaction; Commit only ends it.
                tr.Commit();
            }

            CYLAVIO.Commands.ConvexHull hull = new CYLAVIO.Commands.ConvexHull();
            List<baseline> hullLines = new List<baseline>();
            // The edges below are built by index from the hull's vertices, in hull order.
            points = hull.Generate(points);
            int count = points.Count;
            List<baseline> working = new List<baseline>();
            // Builds consecutive hull edges from points[index] to a following vertex, with a
            // stored start, end offset and step. One more edge is added below, running from a
            // vertex indexed from the end of the list to one indexed from its start.
            for (int index = ResourceConstants.ReadInt32(62624); index < count - ResourceConstants.ReadInt32(62640); index += ResourceConstants.ReadInt32(62636))
            {
                ModelPoint start = new ModelPoint(points[index].X, points[index].Y);
                baseline line = new baseline(start, new ModelPoint(points[index + ResourceConstants.ReadInt32(62628)].X, points[index + ResourceConstants.ReadInt32(62632)].Y));
                hullLines.Add(line);
            }
            ModelPoint lastPoint = new ModelPoint(points[count - ResourceConstants.ReadInt32(62644)].X, points[count - ResourceConstants.ReadInt32(62648)].Y);
            hullLines.Add(new baseline(lastPoint, new ModelPoint(points[ResourceConstants.ReadInt32(62652)].X, points[ResourceConstants.ReadInt32(62656)].Y)));

            // hullLines always holds at least the edge added just above, so Min and Max have data
            // to work on.
            double minLength = hullLines.Min(line => line.length);
            double maxLength = hullLines.Max(line => line.length);
            double range = maxLength - minLength;
            double factor = viewModel.ShaveValue;
            // limit falls from the longest edge toward the shortest as ShaveValue grows. Example:
            // edges from 20 to 100 give a range of 80, and ShaveValue 0.25 gives limit 100 - 20 =
            // 80, so only edges over 80 are split. ShaveValue 0 gives limit 100, and because
            // splitting needs a length strictly greater than the limit, no edge is split.
            // ShaveValue 1 gives 20.
            double limit = maxLength - factor * range;

            // The meter counts original hull edges, not split passes, so it advances once per
            // edge.
            Teigha.Runtime.ProgressMeter meter = new Teigha.Runtime.ProgressMeter();
            meter.SetLimit(hullLines.Count);
            meter.Start(StringTable.ReadInternedString(125733));
            List<baseline> result = new List<baseline>();
            try
            {
                // Each edge is refined on its own: working starts with just that edge, and
                // SplitLongBaselines is applied to the whole list pass after pass.
                for (int index = ResourceConstants.ReadInt32(62660); index < hullLines.Count; index += ResourceConstants.ReadInt32(62672))
                {
                    working.Clear();
                    working.Add(hullLines[index]);
                    bool changed = ResourceConstants.ReadInt32(62664) != 0;
                    while (changed)
                    {
                        count = working.Count;
                        working = SplitLongBaselines(working, modelPoints, limit);
                        // count is reused here because the hull vertex count is no longer needed.
                        // It holds the size before the pass, and whether the size stayed the same,
                        // compared with a stored value, decides if another pass runs.
                        changed = (count == working.Count ? 1 : 0) == ResourceConstants.ReadInt32(62668);
                    }
                    // Pieces are appended in the order the splits produced them, first piece
                    // before second, so the outline follows each edge from its start to its end.
                    result.AddRange(working);
                    meter.MeterProgress();
                    // DoEvents processes pending window messages so the meter and screen can
                    // repaint during a long run; any UI event handled here runs in the middle of
                    // this method.
                    System.Windows.Forms.Application.DoEvents();
                    Application.UpdateScreen();
                }
                meter.Stop();
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // On a Teigha exception the loop stops, the message is written to the command line
                // and the meter is stopped. result still holds the edges finished so far, and they
                // are drawn below.
                ed.WriteMessage(string.Concat(StringTable.ReadInternedString(125577), ex.Message));
                meter.Stop();
            }

            // Teigha exceptions in this block are caught and not reported, so a failure here ends
            // the method with nothing drawn and no message.
            try
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    ObjectId tableId = db.BlockTableId;
                    // ObjectId.GetObject opens through the top transaction, which is tr here; the
                    // block table and then model space are opened in that order.
                    BlockTable blockTable = tableId.GetObject((OpenMode)ResourceConstants.ReadInt32(62676)) as BlockTable;
                    tableId = blockTable[BlockTableRecord.ModelSpace];
                    BlockTableRecord modelSpace = tableId.GetObject((OpenMode)ResourceConstants.ReadInt32(62680)) as BlockTableRecord;
                    Polyline outline = BuildPolyline(result);
                    modelSpace.AppendEntity(outline);
                    tr.AddNewlyCreatedDBObject(outline, ResourceConstants.ReadInt32(62684) != 0);
                    outline.ColorIndex = ResourceConstants.ReadInt32(62688);
                    tr.Commit();
                }
            }
            catch (Teigha.Runtime.Exception)
            {
            }
        }

        /// <summary>
        /// For each model point, finds the foot of the perpendicular on the baseline and keeps the
        /// points whose foot lies on the segment and not at either end. Every input point is
        /// written to: Distance always gets the signed distance, and Length gets the distance from
        /// StartPnt to the foot for kept points or a stored value for dropped ones.
        /// SplitLongBaselines reads Distance from the returned points.
        /// </summary>
        public static List<ModelPoint> ProjectPointsOntoBaseline(List<ModelPoint> modelPoints, baseline line)
        {
            Point3d foot = default(Point3d);
            double x, y, distance, offsetX, offsetY, footX, footY, angle;
            List<ModelPoint> result = new List<ModelPoint>();
            angle = ComputeBaselineAngle(line);
            // This Line is a temporary object outside the database, used only for the on-segment
            // test; its Z values are stored values.
            Line segment = new Line(new Point3d(line.StartPnt.x, line.StartPnt.y, ResourceConstants.ReadDouble(62692)), new Point3d(line.EndPnt.x, line.EndPnt.y, ResourceConstants.ReadDouble(62700)));
            foreach (ModelPoint point in modelPoints)
            {
                x = point.x;
                y = point.y;
                // Signed distance to the line A·x + B·y + C = 0 held on the baseline, normalised
                // by the length of (A, B). Example: A = 0, B = 1, C = -5 (the line y = 5) gives 3
                // for the point (3, 8) and -3 for (3, 2); the sign tells which side of the line
                // the point is on.
                distance = (line.CoeffA * x + line.CoeffB * y + line.CoeffC) / Math.Sqrt(line.CoeffA * line.CoeffA + line.CoeffB * line.CoeffB);
                point.Distance = distance;
                offsetX = distance * Math.Cos(angle);
                offsetY = distance * Math.Sin(angle);
                // The foot is the point moved back by distance along the direction given by angle.
                // It lands on the line only when that direction matches the normal implied by
                // CoeffA and CoeffB with the same sign, so ComputeBaselineAngle and the
                // coefficients must agree.
                footX = point.x - offsetX;
                footY = point.y - offsetY;
                foot = new Point3d(footX, footY, ResourceConstants.ReadDouble(62708));

                bool inside;
                // A foot counts as inside only if it is on the segment and farther than a stored
                // tolerance from both point1 and point2. When the first two tests fail, the point2
                // check is skipped and a stored flag decides.
                if (IsPointOnSegment(segment, foot) && !(foot.GetVectorTo(line.point1).Length <= ResourceConstants.ReadDouble(62716)))
                    inside = !(foot.GetVectorTo(line.point2).Length <= ResourceConstants.ReadDouble(62724));
                else
                    inside = ResourceConstants.ReadInt32(62732) != 0;

                if (inside)
                {
                    point.Length = Math.Sqrt(Math.Pow(line.StartPnt.x - footX, ResourceConstants.ReadDouble(62736)) + Math.Pow(line.StartPnt.y - footY, ResourceConstants.ReadDouble(62744)));
                    result.Add(point);
                }
                else
                {
                    point.Length = ResourceConstants.ReadDouble(62752);
                }
            }
            return result;
        }

        /// <summary>
        /// Measures the gap between point and the closest point on line, then compares it with a
        /// stored tolerance. The flag passed to GetClosestPointTo, which controls whether the line
        /// is extended, is a stored value. Any exception from the geometry call returns a stored
        /// fallback instead of propagating.
        /// </summary>
        public static bool IsPointOnSegment(Line line, Point3d point)
        {
            try
            {
                Point3d closest = line.GetClosestPointTo(point, ResourceConstants.ReadInt32(62760) != 0);
                Vector3d gap = closest.GetVectorTo(point);
                return (!(gap.Length <= ResourceConstants.ReadDouble(62764)) ? 1 : 0) == ResourceConstants.ReadInt32(62772);
            }
            catch
            {
                return ResourceConstants.ReadInt32(62776) != 0;
            }
        }

        /// <summary>
        /// Picks an angle for the baseline from the signs of its x and y deltas. Four branches
        /// cover the diagonal quadrants, each taking Math.Atan of a slope and shifting it by stored
        /// offsets. Two more branches handle a delta equal to a stored value. If no branch assigns
        /// it, the stored initial angle is returned. ProjectPointsOntoBaseline uses the result as
        /// the direction in which a point is moved onto the line.
        /// </summary>
        public static double ComputeBaselineAngle(baseline line)
        {
            double slope;
            double angle = ResourceConstants.ReadDouble(62780);
            double arc;
            double dx = line.EndPnt.x - line.StartPnt.x;
            double dy = line.EndPnt.y - line.StartPnt.y;
            // The single & evaluates both comparisons; with plain double comparisons this gives
            // the same result as &&.
            if (dx > ResourceConstants.ReadDouble(62788) & dy > ResourceConstants.ReadDouble(62796))
            {
                slope = dy / dx;
                arc = Math.Atan(slope);
                angle = arc - ResourceConstants.ReadDouble(62804);
            }
            else if (dx < ResourceConstants.ReadDouble(62812) & dy < ResourceConstants.ReadDouble(62820))
            {
                // Unlike the other quadrant branches, this one subtracts the slope from the
                // tangent of a stored angle before taking Atan and its absolute value.
                slope = Math.Tan(ResourceConstants.ReadDouble(62828)) - dy / dx;
                arc = Math.Abs(Math.Atan(slope)) + ResourceConstants.ReadDouble(62836);
                angle = arc - ResourceConstants.ReadDouble(62844);
            }
            else if (dx > ResourceConstants.ReadDouble(62852) & dy < ResourceConstants.ReadDouble(62860))
            {
                slope = dy / dx;
                arc = ResourceConstants.ReadDouble(62868) - Math.Abs(Math.Atan(slope));
                angle = arc - ResourceConstants.ReadDouble(62876);
            }
            else if (dx < ResourceConstants.ReadDouble(62884) & dy > ResourceConstants.ReadDouble(62892))
            {
                slope = dy / dx;
                arc = ResourceConstants.ReadDouble(62900) - Math.Abs(Math.Atan(slope));
                angle = arc - ResourceConstants.ReadDouble(62908);
            }
            else if (dx == ResourceConstants.ReadDouble(62916))
            {
                if (dy > ResourceConstants.ReadDouble(62924))
                    angle = ResourceConstants.ReadDouble(62948);
                if (dy < ResourceConstants.ReadDouble(62956))
                    angle = ResourceConstants.ReadDouble(62980);
            }
            else if (dy == ResourceConstants.ReadDouble(62988))
            {
                if (dx > ResourceConstants.ReadDouble(62996))
                    angle = ResourceConstants.ReadDouble(63020);
                if (dx < ResourceConstants.ReadDouble(63028))
                    angle = ResourceConstants.ReadDouble(63052);
            }
            return angle;
        }

        /// <summary>
        /// Runs one pass over the list. Each baseline no longer than maxLength is copied unchanged.
        /// Each longer one is replaced by two pieces meeting at the projected model point with the
        /// greatest Distance, subject to the length test below. DrawBaselineProfile repeats the
        /// pass until the count stops changing, so one edge can be split many times.
        /// </summary>
        public static List<baseline> SplitLongBaselines(List<baseline> baselines, List<ModelPoint> modelPoints, double maxLength)
        {
            List<baseline> result = new List<baseline>();
            foreach (baseline line in baselines)
            {
                if (line.length > maxLength)
                {
                    List<ModelPoint> projected = ProjectPointsOntoBaseline(modelPoints, line);
                    // If the number of projected points does not exceed a stored count, the
                    // baseline is kept unchanged.
                    if (projected.Count > ResourceConstants.ReadInt32(63060))
                    {
                        // OrderBy sorts ascending by signed Distance, so LastOrDefault picks the
                        // largest value. The sort is stable, so among ties the point that comes
                        // later in modelPoints wins.
                        ModelPoint farthest = projected.OrderBy(point => point.Distance).LastOrDefault();
                        baseline first = new baseline(line.StartPnt, farthest);
                        baseline second = new baseline(farthest, line.EndPnt);
                        // When the first piece is shorter than the original, the split is kept
                        // only if the second piece is also shorter; otherwise a stored flag
                        // decides. Example: an edge of 10 split into pieces of 6 and 7 is replaced
                        // by them.
                        if (!(first.length < line.length) ? ResourceConstants.ReadInt32(63064) != 0 : second.length < line.length)
                        {
                            result.Add(first);
                            result.Add(second);
                        }
                        else
                        {
                            result.Add(line);
                        }
                    }
                    else result.Add(line);
                }
                else result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// Opens id through tr in a stored mode; the as-cast yields null when the object is not a
        /// BlockReference, so callers must check the result.
        /// </summary>
        private static BlockReference OpenBlockReference(ObjectId id, Transaction tr)
        {
            return tr.GetObject(id, (OpenMode)ResourceConstants.ReadInt32(63088)) as BlockReference;
        }

        /// <summary>
        /// Makes one circle of the given radius per center. When separateCircles matches a stored
        /// flag, the circles are returned as they are. Otherwise they are turned into regions,
        /// combined into a region chosen by a stored index through repeated boolean operations, and
        /// that region is exploded into its boundary entities. None of the returned entities is in
        /// a database, so the caller must append or dispose them.
        /// </summary>
        public static List<Entity> CreateCirclesOrUnion(double radius, bool separateCircles, List<Point3d> centers)
        {
            List<Entity> result = new List<Entity>();
            if ((separateCircles ? 1 : 0) == ResourceConstants.ReadInt32(63144))
            {
                foreach (Point3d center in centers)
                {
                    Circle circle = new Circle();
                    circle.Radius = radius;
                    circle.Center = center;
                    result.Add(circle);
                }
            }
            else
            {
                DBObjectCollection circles = new DBObjectCollection();
                foreach (Point3d center in centers)
                {
                    Circle circle = new Circle();
                    circle.Radius = radius;
                    circle.Center = center;
                    circles.Add(circle);
                }
                // Each closed circle becomes a region; with an empty centers list there is no
                // region to index, so at least one center is required.
                DBObjectCollection regions = Region.CreateFromCurves(circles);
                Region union = (Region)regions[ResourceConstants.ReadInt32(63148)];
                for (int index = ResourceConstants.ReadInt32(63152); index < regions.Count; index += ResourceConstants.ReadInt32(63160))
                {
                    union.BooleanOperation((BooleanOperationType)ResourceConstants.ReadInt32(63156), (Region)regions[index]);
                }
                // union is disposed after it is exploded, so only the exploded parts leave this
                // method.
                using (union)
                {
                    DBObjectCollection exploded = ExplodedPartsCollector.ExplodeRegion(union);
                    foreach (DBObject dbObject in exploded)
                    {
                        result.Add(dbObject as Entity);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a layout through LayoutManager.Current, makes it current, applies plot settings
        /// and viewport sizing, and returns the layout's id. Without an active document it returns
        /// ObjectId.Null and creates nothing.
        /// </summary>
        public static ObjectId CreateLayoutViewport()
        {
            ObjectId layoutId = ObjectId.Null;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
                return ObjectId.Null;

            Database db = doc.Database;
            Extents2d extents = default(Extents2d);
            using (doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The layout name and the second argument are stored values; the returned id is
                // opened below to reach the Layout object.
                ObjectId id = LayoutManager.Current.CreateAndMakeLayoutCurrent(StringTable.ReadInternedString(125827), ResourceConstants.ReadInt32(63164) != 0);
                Layout layout = (Layout)tr.GetObject(id, (OpenMode)ResourceConstants.ReadInt32(63168));
                layoutId = layout.ObjectId;
                layout.SetPlotSettings(StringTable.ReadInternedString(125836), StringTable.ReadInternedString(125895), StringTable.ReadInternedString(125924));
                // extents is read inside the callback below, so it must be assigned before
                // ApplyToViewport runs.
                extents = layout.GetMaximumExtents();
                layout.ApplyToViewport(tr, ResourceConstants.ReadInt32(63172), viewport =>
                {
                    viewport.ResizeViewport(extents, ResourceConstants.ReadDouble(233032));
                    // The drawing extents are fitted into the viewport only when HasValidExtents
                    // accepts Extmin and Extmax; otherwise the viewport is only resized.
                    if (HasValidExtents(db.Extmin, db.Extmax))
                    {
                        viewport.FitContentToViewport(new Extents3d(db.Extmin, db.Extmax), ResourceConstants.ReadDouble(233040));
                    }
                    viewport.Locked = ResourceConstants.ReadInt32(233048) != 0;
                });
                tr.Commit();
            }
            return layoutId;
        }

        /// <summary>
        /// Accepts the extents only when all six coordinates pass strict comparisons with stored
        /// bounds, min above and max below; the final Z test is compared with a stored flag, and
        /// any earlier failure returns a stored value.
        /// </summary>
        private static bool HasValidExtents(Point3d min, Point3d max)
        {
            if (min.X > ResourceConstants.ReadDouble(63176) && min.Y > ResourceConstants.ReadDouble(63184) && min.Z > ResourceConstants.ReadDouble(63192) && max.X < ResourceConstants.ReadDouble(63200) && max.Y < ResourceConstants.ReadDouble(63208))
                return (max.Z < ResourceConstants.ReadDouble(63216) ? 1 : 0) == ResourceConstants.ReadInt32(63224);
            return ResourceConstants.ReadInt32(63228) != 0;
        }

        /// <summary>
        /// Has the user select block references with a filter that includes blockName, then pick a
        /// point. Places a table there with one row per distinct block name in the selection,
        /// showing the block definition, its name and how many references were selected. If either
        /// prompt is not accepted, nothing is created.
        /// </summary>
        public static void CreateBlockSummaryTable(string blockName)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(64268)];
            filterValues[ResourceConstants.ReadInt32(64272)] = new TypedValue(ResourceConstants.ReadInt32(64276), StringTable.ReadInternedString(45084));
            filterValues[ResourceConstants.ReadInt32(64280)] = new TypedValue(ResourceConstants.ReadInt32(64284), blockName);
            SelectionFilter filter = new SelectionFilter(filterValues);
            PromptSelectionResult selection = ed.GetSelection(filter);
            // The rest runs only when the selection status, compared with a stored status value,
            // passes this test; otherwise the method ends with no output.
            if (((int)selection.Status == ResourceConstants.ReadInt32(64288) ? 1 : 0) != ResourceConstants.ReadInt32(64292))
            {
                PromptPointResult pointResult = ed.GetPoint(StringTable.ReadInternedString(126112));
                if (((int)pointResult.Status == ResourceConstants.ReadInt32(64296) ? 1 : 0) == ResourceConstants.ReadInt32(64300))
                    return;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Grouping by BlockReference.Name puts references of the same name in one row.
                    // Example: three references named A and two named B give two groups whose
                    // arrays have lengths 3 and 2, and those lengths are the counts written below.
                    Dictionary<string, BlockReference[]> blocks = selection.Value.Cast<SelectedObject>()
                        .Select(selected => (BlockReference)tr.GetObject(selected.ObjectId, (OpenMode)ResourceConstants.ReadInt32(233056)))
                        .GroupBy(blockRef => blockRef.Name)
                        .ToDictionary(group => group.Key, group => group.ToArray());

                    double rowHeight = ResourceConstants.ReadDouble(64304);
                    double columnWidth = ResourceConstants.ReadDouble(64312);
                    Table table = new Table();
                    table.TableStyle = db.Tablestyle;
                    table.Cells[ResourceConstants.ReadInt32(64320), ResourceConstants.ReadInt32(64324)].TextString = StringTable.ReadInternedString(126185);
                    table.Columns[ResourceConstants.ReadInt32(64328)].Width = columnWidth;
                    // The number of rows is the number of groups plus a stored count of extra
                    // rows.
                    table.InsertRows(ResourceConstants.ReadInt32(64332), rowHeight, blocks.Count + ResourceConstants.ReadInt32(64336));
                    table.InsertColumns(ResourceConstants.ReadInt32(64340), columnWidth, ResourceConstants.ReadInt32(64344));
                    table.Cells[ResourceConstants.ReadInt32(64348), ResourceConstants.ReadInt32(64352)].Value = StringTable.ReadInternedString(126198);
                    table.Cells[ResourceConstants.ReadInt32(64356), ResourceConstants.ReadInt32(64360)].Value = StringTable.ReadInternedString(126219);
                    table.Cells[ResourceConstants.ReadInt32(64364), ResourceConstants.ReadInt32(64368)].Value = StringTable.ReadInternedString(126234);
                    table.Cells[ResourceConstants.ReadInt32(64372), ResourceConstants.ReadInt32(64376)].Value = StringTable.ReadInternedString(126255);

                    // row starts at a stored index and moves by a stored step per group, so each
                    // group writes to its own row.
                    int row = ResourceConstants.ReadInt32(64380);
                    foreach (KeyValuePair<string, BlockReference[]> entry in blocks)
                    {
                        // The cell shows the definition taken from one reference of the group, at
                        // a stored index within its array.
                        table.Cells[row, ResourceConstants.ReadInt32(64384)].BlockTableRecordId = entry.Value[ResourceConstants.ReadInt32(64388)].BlockTableRecord;
                        table.Cells[row, ResourceConstants.ReadInt32(64392)].Value = entry.Key;
                        table.Cells[row, ResourceConstants.ReadInt32(64396)].Value = entry.Value.Length;
                        row += ResourceConstants.ReadInt32(64400);
                    }

                    table.Position = pointResult.Value;
                    // GetPoint returns UCS coordinates; transforming the table by the UCS matrix
                    // after setting Position maps both the table and its position into world
                    // coordinates.
                    table.TransformBy(ed.CurrentUserCoordinateSystem);
                    BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, (OpenMode)ResourceConstants.ReadInt32(64404));
                    space.AppendEntity(table);
                    tr.AddNewlyCreatedDBObject(table, ResourceConstants.ReadInt32(64408) != 0);
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Has the user drag a rectangle, then fills it with a table of line records, showing each
        /// record's layer name and rounded total length. A sample line is drawn with that record's
        /// layer, colour, linetype and linetype scale. The table and all sample lines are then
        /// gathered into one group.
        /// </summary>
        public static void DrawLineTable(List<LineCountRecord> lines)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            double width = ResourceConstants.ReadDouble(64412);
            double height = ResourceConstants.ReadDouble(64420);
            Point3d firstCorner = default(Point3d);
            Point3d secondCorner = default(Point3d);
            PromptPointOptions pointOptions = new PromptPointOptions(StringTable.ReadInternedString(126266));
            PromptPointResult firstResult = ed.GetPoint(pointOptions);
            if (((int)firstResult.Status == ResourceConstants.ReadInt32(64428) ? 1 : 0) != ResourceConstants.ReadInt32(64432))
            {
                firstCorner = firstResult.Value;
                PromptCornerOptions cornerOptions = new PromptCornerOptions(StringTable.ReadInternedString(60259), firstCorner);
                PromptPointResult cornerResult = ed.GetCorner(cornerOptions);
                if (((int)cornerResult.Status == ResourceConstants.ReadInt32(64436) ? 1 : 0) == ResourceConstants.ReadInt32(64440))
                    return;
                secondCorner = cornerResult.Value;
                // When the Y values are equal the rectangle has no height, so a message is shown
                // instead of a table; when the X values are equal, a stored flag decides.
                if (firstCorner.X == secondCorner.X ? ResourceConstants.ReadInt32(64444) != 0 : firstCorner.Y == secondCorner.Y)
                {
                    ed.WriteMessage(StringTable.ReadInternedString(126305));
                }
                else
                {
                    // Example: corners (10, 40) and (70, 0) give width 60 and height 40; Math.Abs
                    // makes the size independent of the drag direction.
                    width = Math.Abs(firstCorner.X - secondCorner.X);
                    height = Math.Abs(firstCorner.Y - secondCorner.Y);
                    Point3d origin = firstCorner;
                    double textFactor = ResourceConstants.ReadDouble(64448);
                    ObjectIdCollection ids = new ObjectIdCollection();
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        // The rows divide the rectangle's height equally among the record count
                        // plus a stored number of extra rows. More records therefore mean shorter
                        // rows and, through textFactor, smaller text.
                        double rowHeight = height / (lines.Count + ResourceConstants.ReadInt32(64456));
                        double columnWidth = width / ResourceConstants.ReadDouble(64460);
                        Table table = new Table();
                        table.TableStyle = db.Tablestyle;
                        table.Cells[ResourceConstants.ReadInt32(64468), ResourceConstants.ReadInt32(64472)].TextString = StringTable.ReadInternedString(126185);
                        table.Columns[ResourceConstants.ReadInt32(64476)].Width = columnWidth;
                        table.InsertRows(ResourceConstants.ReadInt32(64480), rowHeight, lines.Count + ResourceConstants.ReadInt32(64484));
                        table.InsertColumns(ResourceConstants.ReadInt32(64488), columnWidth * ResourceConstants.ReadDouble(64492), ResourceConstants.ReadInt32(64500));
                        table.InsertColumns(ResourceConstants.ReadInt32(64504), columnWidth, ResourceConstants.ReadInt32(64508));
                        table.Cells[ResourceConstants.ReadInt32(64512), ResourceConstants.ReadInt32(64516)].Value = StringTable.ReadInternedString(126362);
                        // Every cell's text height is the row height times textFactor, so the text
                        // scales with the rectangle.
                        table.Cells[ResourceConstants.ReadInt32(64520), ResourceConstants.ReadInt32(64524)].TextHeight = rowHeight * textFactor;
                        table.Cells[ResourceConstants.ReadInt32(64528), ResourceConstants.ReadInt32(64532)].ContentColor = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(64536), (short)ResourceConstants.ReadInt32(64540));
                        table.Cells[ResourceConstants.ReadInt32(64544), ResourceConstants.ReadInt32(64548)].Value = StringTable.ReadInternedString(126381);
                        table.Cells[ResourceConstants.ReadInt32(64552), ResourceConstants.ReadInt32(64556)].TextHeight = rowHeight * textFactor;
                        table.Cells[ResourceConstants.ReadInt32(64560), ResourceConstants.ReadInt32(64564)].ContentColor = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(64568), (short)ResourceConstants.ReadInt32(64572));
                        table.Cells[ResourceConstants.ReadInt32(64576), ResourceConstants.ReadInt32(64580)].Value = StringTable.ReadInternedString(109040);
                        table.Cells[ResourceConstants.ReadInt32(64584), ResourceConstants.ReadInt32(64588)].TextHeight = rowHeight * textFactor;
                        table.Cells[ResourceConstants.ReadInt32(64592), ResourceConstants.ReadInt32(64596)].ContentColor = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(64600), (short)ResourceConstants.ReadInt32(64604));
                        table.Cells[ResourceConstants.ReadInt32(64608), ResourceConstants.ReadInt32(64612)].Value = StringTable.ReadInternedString(109101);
                        table.Cells[ResourceConstants.ReadInt32(64616), ResourceConstants.ReadInt32(64620)].TextHeight = rowHeight * textFactor;
                        table.Cells[ResourceConstants.ReadInt32(64624), ResourceConstants.ReadInt32(64628)].ContentColor = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(64632), (short)ResourceConstants.ReadInt32(64636));

                        int row = ResourceConstants.ReadInt32(64640);
                        BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, (OpenMode)ResourceConstants.ReadInt32(64644));
                        // margin, a stored fraction of columnWidth, is trimmed from both ends of
                        // each sample line.
                        double margin = columnWidth * ResourceConstants.ReadDouble(64648);
                        foreach (LineCountRecord record in lines)
                        {
                            // Each sample line's Y moves down one rowHeight per row from origin,
                            // offset by stored values; the line is built from origin directly,
                            // without the UCS transform that is applied to the table.
                            Line sample = new Line(
                                new Point3d(origin.X + margin, origin.Y - (rowHeight + ResourceConstants.ReadDouble(64656)) / ResourceConstants.ReadDouble(64664) - (row - ResourceConstants.ReadInt32(64672)) * rowHeight, ResourceConstants.ReadDouble(64676)),
                                new Point3d(origin.X + columnWidth - margin, origin.Y - (rowHeight + ResourceConstants.ReadDouble(64684)) / ResourceConstants.ReadDouble(64692) - (row - ResourceConstants.ReadInt32(64700)) * rowHeight, ResourceConstants.ReadDouble(64704)));
                            sample.Layer = record.layerName;
                            sample.ColorIndex = record.color;
                            sample.Linetype = record.lineTypeName;
                            sample.LinetypeScale = record.linetypeScale;
                            table.Cells[row, ResourceConstants.ReadInt32(64712)].Value = record.layerName;
                            table.Cells[row, ResourceConstants.ReadInt32(64716)].TextHeight = rowHeight * textFactor;
                            table.Cells[row, ResourceConstants.ReadInt32(64720)].Alignment = (CellAlignment)ResourceConstants.ReadInt32(64724);
                            table.Cells[row, ResourceConstants.ReadInt32(64728)].ContentColor = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(64732), (short)ResourceConstants.ReadInt32(64736));
                            Cell lengthCell = table.Cells[row, ResourceConstants.ReadInt32(64740)];
                            // The total is rounded to a stored number of decimals and converted
                            // with the current culture, so the decimal separator follows the
                            // machine settings.
                            double roundedLength = Math.Round(record.totalLength, ResourceConstants.ReadInt32(64744));
                            lengthCell.Value = roundedLength.ToString();
                            table.Cells[row, ResourceConstants.ReadInt32(64748)].TextHeight = rowHeight * textFactor;
                            table.Cells[row, ResourceConstants.ReadInt32(64752)].Alignment = (CellAlignment)ResourceConstants.ReadInt32(64756);
                            table.Cells[row, ResourceConstants.ReadInt32(64760)].ContentColor = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(64764), (short)ResourceConstants.ReadInt32(64768));
                            space.AppendEntity(sample);
                            tr.AddNewlyCreatedDBObject(sample, ResourceConstants.ReadInt32(64772) != 0);
                            // ids collects every entity made here, the sample lines and then the
                            // table, for the group created after Commit.
                            ids.Add(sample.ObjectId);
                            row += ResourceConstants.ReadInt32(64776);
                        }

                        table.Position = origin;
                        table.ColorIndex = ResourceConstants.ReadInt32(64780);
                        table.TransformBy(ed.CurrentUserCoordinateSystem);
                        space.AppendEntity(table);
                        tr.AddNewlyCreatedDBObject(table, ResourceConstants.ReadInt32(64784) != 0);
                        ids.Add(table.ObjectId);
                        tr.Commit();
                    }

                    string groupPrefix = StringTable.ReadInternedString(126406);
                    DateTime now = DateTime.Now;
                    int stamp = now.Millisecond;
                    // The group is created after Commit, so every id refers to a committed object;
                    // the name suffix is the millisecond part of the current time, from 0 to 999.
                    ObjectIdGroupCreator.CreateGroup(ids, string.Concat(groupPrefix, stamp.ToString()));
                }
            }
        }

        /// <summary>
        /// Builds a line table from plain polylines, lines and texts in a local frame, with rows
        /// running downward along negative Y to -tableHeight. Columns are sized in character units
        /// from the longest layer name and the longest rounded length. EntityBatchInserter then
        /// inserts the whole set at basePoint, scaled to targetWidth, and the inserted ids are
        /// grouped.
        /// </summary>
        public static void DrawLineTableAt(List<LineCountRecord> lines, Point3d basePoint, double targetWidth)
        {
            double headerRows = ResourceConstants.ReadDouble(64788);
            int gridColor = ResourceConstants.ReadInt32(64796);
            double charWidth = ResourceConstants.ReadDouble(64800);
            double sampleChars = ResourceConstants.ReadDouble(64808);
            double rowHeight = ResourceConstants.ReadDouble(64816);
            // lines.Max throws InvalidOperationException on an empty list, so at least one record
            // is required.
            int nameChars = lines.Max(record => record.layerName.Length);
            double maxLength = lines.Max(record => record.totalLength);
            double rounded = Math.Round(maxLength, ResourceConstants.ReadInt32(64832));
            // lengthChars is the character count of the rounded largest total; a value printed as
            // 1234.57, for example, gives 7.
            int lengthChars = rounded.ToString().Length;
            Matrix3d ucs = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            List<Entity> entities = new List<Entity>();
            // The columns are character counts times charWidth: the sample column, one as wide as
            // the longest layer name, and one as wide as lengthChars. Example: a longest name of 9
            // characters and lengthChars 7 give (sampleChars + 16) × charWidth.
            double tableWidth = (sampleChars + nameChars + lengthChars) * charWidth;
            // The height is the record count plus a stored number of extra rows, each rowHeight
            // tall.
            double tableHeight = (lines.Count + ResourceConstants.ReadInt32(64836)) * rowHeight;

            Polyline border = new Polyline();
            border.AddVertexAt(ResourceConstants.ReadInt32(64840), new Point2d(ResourceConstants.ReadDouble(64844), ResourceConstants.ReadDouble(64852)), ResourceConstants.ReadDouble(64860), ResourceConstants.ReadDouble(64868), ResourceConstants.ReadDouble(64876));
            border.AddVertexAt(ResourceConstants.ReadInt32(64884), new Point2d(tableWidth, ResourceConstants.ReadDouble(64888)), ResourceConstants.ReadDouble(64896), ResourceConstants.ReadDouble(64904), ResourceConstants.ReadDouble(64912));
            border.AddVertexAt(ResourceConstants.ReadInt32(64920), new Point2d(tableWidth, -tableHeight), ResourceConstants.ReadDouble(64924), ResourceConstants.ReadDouble(64932), ResourceConstants.ReadDouble(64940));
            border.AddVertexAt(ResourceConstants.ReadInt32(64948), new Point2d(ResourceConstants.ReadDouble(64952), -tableHeight), ResourceConstants.ReadDouble(64960), ResourceConstants.ReadDouble(64968), ResourceConstants.ReadDouble(64976));
            border.Closed = ResourceConstants.ReadInt32(64984) != 0;
            border.ColorIndex = ResourceConstants.ReadInt32(64988);
            entities.Add(border);

            Polyline gridLine = new Polyline();
            // The divider after the sample column, which is sampleChars characters wide.
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(64992), new Point2d(sampleChars * charWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(64996), ResourceConstants.ReadDouble(65004), ResourceConstants.ReadDouble(65012));
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65020), new Point2d(sampleChars * charWidth, -tableHeight), ResourceConstants.ReadDouble(65024), ResourceConstants.ReadDouble(65032), ResourceConstants.ReadDouble(65040));
            gridLine.ColorIndex = gridColor;
            entities.Add(gridLine);

            // The second vertical divider comes after the name column, at (sampleChars +
            // nameChars) × charWidth. Both dividers start at -rowHeight × headerRows, so they stop
            // at the bottom of the title band.
            gridLine = new Polyline();
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65048), new Point2d((sampleChars + nameChars) * charWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(65052), ResourceConstants.ReadDouble(65060), ResourceConstants.ReadDouble(65068));
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65076), new Point2d((sampleChars + nameChars) * charWidth, -tableHeight), ResourceConstants.ReadDouble(65080), ResourceConstants.ReadDouble(65088), ResourceConstants.ReadDouble(65096));
            gridLine.ColorIndex = gridColor;
            entities.Add(gridLine);

            // A horizontal line across the full width at the bottom of the title band; the next
            // one lies one rowHeight lower, under the column headings.
            gridLine = new Polyline();
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65104), new Point2d(ResourceConstants.ReadDouble(65108), -rowHeight * headerRows), ResourceConstants.ReadDouble(65116), ResourceConstants.ReadDouble(65124), ResourceConstants.ReadDouble(65132));
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65140), new Point2d(tableWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(65144), ResourceConstants.ReadDouble(65152), ResourceConstants.ReadDouble(65160));
            gridLine.ColorIndex = gridColor;
            entities.Add(gridLine);

            gridLine = new Polyline();
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65168), new Point2d(ResourceConstants.ReadDouble(65172), -rowHeight * headerRows - rowHeight), ResourceConstants.ReadDouble(65180), ResourceConstants.ReadDouble(65188), ResourceConstants.ReadDouble(65196));
            gridLine.AddVertexAt(ResourceConstants.ReadInt32(65204), new Point2d(tableWidth, -rowHeight * headerRows - rowHeight), ResourceConstants.ReadDouble(65208), ResourceConstants.ReadDouble(65216), ResourceConstants.ReadDouble(65224));
            gridLine.ColorIndex = gridColor;
            entities.Add(gridLine);

            // One more separator per record, each a further rowHeight down; the start index and
            // step are stored values.
            for (int index = ResourceConstants.ReadInt32(65232); index < lines.Count; index += ResourceConstants.ReadInt32(65300))
            {
                gridLine = new Polyline();
                gridLine.AddVertexAt(ResourceConstants.ReadInt32(65236), new Point2d(ResourceConstants.ReadDouble(65240), -rowHeight * headerRows - rowHeight - rowHeight * index), ResourceConstants.ReadDouble(65248), ResourceConstants.ReadDouble(65256), ResourceConstants.ReadDouble(65264));
                gridLine.AddVertexAt(ResourceConstants.ReadInt32(65272), new Point2d(tableWidth, -rowHeight * headerRows - rowHeight - rowHeight * index), ResourceConstants.ReadDouble(65276), ResourceConstants.ReadDouble(65284), ResourceConstants.ReadDouble(65292));
                gridLine.ColorIndex = gridColor;
                entities.Add(gridLine);
            }

            DBText titleText = new DBText();
            titleText.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            titleText.ColorIndex = ResourceConstants.ReadInt32(65304);
            titleText.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(65308);
            Point3d position = new Point3d(tableWidth / ResourceConstants.ReadDouble(65312), -rowHeight * headerRows / ResourceConstants.ReadDouble(65320), ResourceConstants.ReadDouble(65328));
            // Each text alignment point is moved by the UCS here; the polylines are passed through
            // the same matrix below. Both are then passed to InsertEntities together.
            titleText.AlignmentPoint = position.TransformBy(ucs);
            titleText.TextString = SlotHolder076.FormatValue(StringTable.ReadInternedString(126419));
            titleText.Height = ResourceConstants.ReadDouble(65336);
            entities.Add(titleText);

            DBText sampleHeader = new DBText();
            sampleHeader.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            sampleHeader.ColorIndex = ResourceConstants.ReadInt32(65344);
            sampleHeader.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(65348);
            position = new Point3d(sampleChars / ResourceConstants.ReadDouble(65352), -rowHeight * headerRows - rowHeight / ResourceConstants.ReadDouble(65360), ResourceConstants.ReadDouble(65368));
            sampleHeader.AlignmentPoint = position.TransformBy(ucs);
            sampleHeader.TextString = SlotHolder076.FormatValue(StringTable.ReadInternedString(126452));
            sampleHeader.Height = ResourceConstants.ReadDouble(65376);
            entities.Add(sampleHeader);

            DBText nameHeader = new DBText();
            nameHeader.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            nameHeader.ColorIndex = ResourceConstants.ReadInt32(65384);
            nameHeader.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(65388);
            // The name and length texts use the same x formula in heading and data rows: the
            // column start plus the column width divided by a stored value, so the text sits at
            // the same point within its column.
            position = new Point3d(sampleChars * charWidth + nameChars * charWidth / ResourceConstants.ReadDouble(65392), -rowHeight * headerRows - rowHeight / ResourceConstants.ReadDouble(65400), ResourceConstants.ReadDouble(65408));
            nameHeader.AlignmentPoint = position.TransformBy(ucs);
            nameHeader.TextString = SlotHolder076.FormatValue(StringTable.ReadInternedString(126471));
            nameHeader.Height = ResourceConstants.ReadDouble(65416);
            entities.Add(nameHeader);

            DBText lengthHeader = new DBText();
            lengthHeader.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            lengthHeader.ColorIndex = ResourceConstants.ReadInt32(65424);
            lengthHeader.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(65428);
            position = new Point3d(sampleChars * charWidth + nameChars * charWidth + lengthChars * charWidth / ResourceConstants.ReadDouble(65432), -rowHeight * headerRows - rowHeight / ResourceConstants.ReadDouble(65440), ResourceConstants.ReadDouble(65448));
            lengthHeader.AlignmentPoint = position.TransformBy(ucs);
            lengthHeader.TextString = SlotHolder076.FormatValue(StringTable.ReadInternedString(126490));
            lengthHeader.Height = ResourceConstants.ReadDouble(65456);
            entities.Add(lengthHeader);

            for (int row = ResourceConstants.ReadInt32(65464); row < lines.Count; row += ResourceConstants.ReadInt32(65612))
            {
                // Row Y values move down one rowHeight per record below the title and heading
                // rows. The sample line, name and length use the same form of expression, which
                // keeps them on one row.
                position = new Point3d(sampleChars * ResourceConstants.ReadDouble(65468), -rowHeight * headerRows - rowHeight * (row + ResourceConstants.ReadInt32(65476)) - rowHeight / ResourceConstants.ReadDouble(65480), ResourceConstants.ReadDouble(65488));
                Point3d start = position.TransformBy(ucs);
                // The end is start plus a stored vector along world axes; start is already mapped
                // through the UCS, so this Line is not transformed again in the loop below.
                Point3d end = start + new Vector3d(ResourceConstants.ReadDouble(65496), ResourceConstants.ReadDouble(65504), ResourceConstants.ReadDouble(65512));
                Line sample = new Line(start, end);
                sample.Layer = CYLAVIO.Settings.Layers.LYR_LineTableData;
                sample.ColorIndex = lines[row].color;
                sample.Linetype = lines[row].lineTypeName;
                sample.LinetypeScale = lines[row].linetypeScale;
                entities.Add(sample);

                DBText nameText = new DBText();
                nameText.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
                nameText.ColorIndex = ResourceConstants.ReadInt32(65520);
                nameText.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(65524);
                position = new Point3d(sampleChars * charWidth + nameChars * charWidth / ResourceConstants.ReadDouble(65528), -rowHeight * headerRows - rowHeight * (row + ResourceConstants.ReadInt32(65536)) - rowHeight / ResourceConstants.ReadDouble(65540), ResourceConstants.ReadDouble(65548));
                nameText.AlignmentPoint = position.TransformBy(ucs);
                nameText.TextString = lines[row].layerName;
                nameText.Height = ResourceConstants.ReadDouble(65556);
                entities.Add(nameText);

                DBText lengthText = new DBText();
                lengthText.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
                lengthText.ColorIndex = ResourceConstants.ReadInt32(65564);
                lengthText.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(65568);
                position = new Point3d(sampleChars * charWidth + nameChars * charWidth + lengthChars * charWidth / ResourceConstants.ReadDouble(65572), -rowHeight * headerRows - rowHeight * (row + ResourceConstants.ReadInt32(65580)) - rowHeight / ResourceConstants.ReadDouble(65584), ResourceConstants.ReadDouble(65592));
                lengthText.AlignmentPoint = position.TransformBy(ucs);
                // rounded is reused for each row with the same rounding used to size the length
                // column.
                rounded = Math.Round(lines[row].totalLength, ResourceConstants.ReadInt32(65600));
                lengthText.TextString = rounded.ToString();
                lengthText.Height = ResourceConstants.ReadDouble(65604);
                entities.Add(lengthText);
            }

            // Every entity ends up on LYR_LineTableData. Only polylines are transformed here,
            // because the texts and lines were placed in UCS terms when they were created, and
            // transforming them again would move them twice.
            foreach (Entity entity in entities)
            {
                entity.Layer = CYLAVIO.Settings.Layers.LYR_LineTableData;
                if (entity is Polyline) { entity.TransformBy(ucs); }
            }

            // scale makes the inserted table targetWidth wide; a table 40 units wide with
            // targetWidth 100 is scaled by 2.5.
            double scale = targetWidth / tableWidth;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            ObjectIdCollection ids = EntityBatchInserter.InsertEntities(doc, entities, basePoint, scale);
            string groupPrefix = StringTable.ReadInternedString(126509);
            DateTime now = DateTime.Now;
            // The group name suffix is the seconds part of the current time, from 0 to 59.
            int stamp = now.Second;
            ObjectIdGroupCreator.CreateGroup(ids, string.Concat(groupPrefix, stamp.ToString()));
        }
    }
}
