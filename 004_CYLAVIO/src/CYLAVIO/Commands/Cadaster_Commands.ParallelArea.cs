/*
 * Lets the user pick adjacent segments of one polyline parcel, joins them into an open front line,
 * and offsets that line step by step until the strip it cuts from the parcel has the area the user
 * enters. The strip and the rest of the parcel are then added to model space as two new closed
 * polylines with the same layer and XData. Picked segment indices collect in allSplitPoints, and
 * FindSplitGap reorders them so a run that crosses vertex 0 stays in order. CreateRegion and
 * RegionToPolyline convert between curves and regions for the Boolean intersect and subtract
 * steps, and the highlighter is disposed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        /// <summary>
        /// Runs in three phases: interactive segment picking with highlights, then front-line
        /// building and the search for the offset distance, then one transaction that writes both
        /// result polylines. Each failure after picking shows a message and returns before Commit,
        /// so nothing is added to the drawing.
        /// </summary>
        [Teigha.Runtime.CommandMethod("CYLAVIO", "DDFF_SP", null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.example/cylavio/docs/cadaster/ddff_sp/", "Parallel Area to Frontline")]
        public static void ParallelAreaToFrontline()
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // The license check and the product check both run before any transient graphics are
            // touched, so a refused run leaves the view unchanged.
            if (CYLAVIO.Settings.CYLAVIO_Settings.AppLicenseKey(EntryPoint.LicenseKey) == false)
            {
                ed.WriteMessage("{0}", string.Concat(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 23821), Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 23907)));
                return;
            }

            if (Tools.Common.Common.GetCurrentProduct() == Tools.Common.Product.DWGMax)
            {
                Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.INFORMATION, 159045));
                return;
            }

            // Removes transient graphics left over from an earlier run, so the highlights shown
            // below come only from this session.
            Tools.Common.Common.ClearTransient_LineHighlight();
            Tools.Common.Common.ClearTransient_BreakLines();

            // Holds one entry per accepted pick, and its count decides whether the build phase
            // runs at all.
            var highlightedSegments = new List<(ObjectId, int)>();

            var selector = new DoubleClickHandler.PolylineSegmentSelector();

            // Segment indices accepted so far; segment i runs from vertex i to vertex i+1 of the
            // picked polyline.
            var allSplitPoints = new List<int>();

            var polyId = ObjectId.Null;

            // Once any picked polyline has a constant width above zero, this stays true, and it
            // chooses +1 rather than -1 for the trial offset below.
            bool shouldHighlight = false;

            var highlighter = new DoubleClickHandler.PolylineSegmentHighlighter();

            try
            {
                int highlightHue = 1;

                // Counts accepted picks, so zero means the next pick is the first one and is taken
                // without the adjacency test.
                int newHue = 0;

                int lastGlobalSplit = 0;

                // Loops until the selector returns false, and each pass handles one pick. polyId
                // is overwritten each time, so the build phase works on the polyline of the last
                // pick.
                while (selector.SelectSegment(doc))
                {
                    polyId = selector.SelectedPolyLine;

                    int lastSegment;

                    using (var poly = polyId.GetObject(OpenMode.ForRead) as Polyline)
                    {
                        if (poly?.ConstantWidth > 0)
                            shouldHighlight = true;

                        // Index of the last segment, which the adjacency test treats as touching
                        // segment 0.
                        lastSegment = poly.NumberOfVertices - 1;

                        // The colour passed to the highlighter depends only on whether the first
                        // segment is an arc (bulge not zero), not on the picked segment.
                        highlightHue = poly.GetBulgeAt(0) != 0 ? 0 : 2;
                    }

                    int segIndex = (int)selector.SelectedSegment;

                    if (newHue > 0)
                    {
                        int firstSplit = allSplitPoints.Min();
                        int lastSplit = allSplitPoints.Max();

                        // A segment that was already picked is ignored rather than toggled off.
                        if (allSplitPoints.Contains(segIndex)) continue;
                        // Stops accepting picks once the count reaches lastSegment. For example,
                        // with 5 vertices no more than 4 segments are taken.
                        if (allSplitPoints.Count >= lastSegment) continue;

                        // A pick is kept only if it touches the chosen run: it is one step from
                        // the lowest or highest index, touches any chosen index, or wraps around
                        // the closing vertex. For example, with lastSegment 4 and {3,4} chosen,
                        // picking 0 is accepted through the wrap term. Picks that fail the test
                        // are silently dropped.
                        bool isNeighborProcessed =
                            Math.Abs(segIndex - firstSplit) == 1 ||
                            Math.Abs(segIndex - lastSplit) == 1 ||
                            (segIndex == 0 && lastSplit == lastSegment) ||
                            allSplitPoints.Contains(segIndex - 1) ||
                            allSplitPoints.Contains(segIndex + 1) ||
                            (segIndex == lastSegment && firstSplit == 0);

                        if (isNeighborProcessed)
                        {
                            highlightedSegments.Add((polyId, segIndex));

                            highlighter.SetSegmentHighlight(polyId, segIndex, highlightHue);

                            Tools.Common.Common.UpdateView();

                            newHue += 1;

                            // Memoram ultimul punct de taiere
                            lastGlobalSplit = segIndex;

                            // Adaugam in lista noastra centrala
                            allSplitPoints.Add(segIndex);
                        }
                    }
                    else
                    {
                        // The first pick has nothing to be adjacent to, so it is recorded
                        // unconditionally.
                        highlightedSegments.Add((polyId, segIndex));

                        highlighter.SetSegmentHighlight(polyId, segIndex, highlightHue);

                        Tools.Common.Common.UpdateView();

                        newHue += 1;

                        // Memoram ultimul punct de taiere
                        lastGlobalSplit = segIndex;

                        // Adaugam in lista noastra centrala
                        allSplitPoints.Add(segIndex);
                    }

                } //while (selector.SelectSegment(doc))

                // At least two segments are needed. With a single pick, the method ends without
                // building anything.
                if (highlightedSegments.Count > 1)
                {
                    allSplitPoints.Sort();

                    // Sorting alone would break a run that wraps past vertex 0. For example,
                    // splits {0,1,7,8} have a gap after index 1, so they are reordered to 7,8,0,1
                    // and the front line follows the boundary without a jump.
                    int gapIndex = FindSplitGap(allSplitPoints);

                    var orderedSplits = new List<int>();

                    if (gapIndex != -1)
                    {
                        for (int k = gapIndex + 1; k < allSplitPoints.Count; k++)
                            orderedSplits.Add(allSplitPoints[k]);

                        for (int k = 0; k <= gapIndex; k++)
                            orderedSplits.Add(allSplitPoints[k]);

                        foreach (int split in orderedSplits)
                            System.Diagnostics.Debug.WriteLine(string.Concat(split.ToString(), " "));
                    }
                    else
                    {
                        // No gap means the sorted indices already form one consecutive run.
                        foreach (int split in allSplitPoints)
                            orderedSplits.Add(split);
                    }

                    using (var tr = db.TransactionManager.StartTransaction())
                    {
                        var bt = db.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;
                        var modelSpace = bt[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForWrite) as BlockTableRecord;

                        var polyEntity = (Polyline)tr.GetObject(polyId, OpenMode.ForRead);
                        // Works on a clone, so the geometry queries and region builds below never
                        // modify the stored entity.
                        var poly = polyEntity.Clone() as Polyline;

                        // 1. Copii pentru Drum / Frontline
                        var plotBoundary = new Polyline();
                        var lastPoint = default(Point3d);

                        // Adds one vertex per chosen segment. A line adds its start point. An arc
                        // adds its start point with its bulge, or its end point if its start lies
                        // within TINY of the previous vertex. Because a bulge sits on the vertex
                        // that begins a segment, the arc shape is carried to the next vertex
                        // added.
                        foreach (int b in orderedSplits)
                        {
                            if (poly.GetSegmentType(b) == SegmentType.Line)
                            {
                                var bulgeSegment = poly.GetLineSegmentAt(b);

                                plotBoundary.AddVertexAt(plotBoundary.NumberOfVertices, new Point2d(bulgeSegment.StartPoint.X, bulgeSegment.StartPoint.Y), 0, 0, 0);
                                lastPoint = bulgeSegment.StartPoint;
                            }
                            else
                            {
                                // Extragem geometria segmentelor Arc
                                var bulgeSegment = poly.GetArcSegmentAt(b);
                                var check = (bulgeSegment.StartPoint - lastPoint).Length;
                                // TINY is the distance tolerance used for every point match and
                                // area comparison in this method.
                                if (check <= Tools.Common.Common.TINY)
                                {
                                    plotBoundary.AddVertexAt(plotBoundary.NumberOfVertices, new Point2d(bulgeSegment.EndPoint.X, bulgeSegment.EndPoint.Y), poly.GetBulgeAt(b), 0, 0);
                                }
                                else
                                {
                                    plotBoundary.AddVertexAt(plotBoundary.NumberOfVertices, new Point2d(bulgeSegment.StartPoint.X, bulgeSegment.StartPoint.Y), poly.GetBulgeAt(b), 0, 0);
                                }
                                lastPoint = bulgeSegment.StartPoint;
                            }
                        }

                        // Adaugam punctul final
                        if (poly.GetSegmentType(orderedSplits.Last()) == SegmentType.Line)
                        {
                            // Closes the chain with the end point of the last ordered segment.
                            // Without it, the last picked segment would have no second vertex.
                            var bulgeSegment = poly.GetLineSegmentAt(orderedSplits.Last());
                            plotBoundary.AddVertexAt(plotBoundary.NumberOfVertices, new Point2d(bulgeSegment.EndPoint.X, bulgeSegment.EndPoint.Y), 0, 0, 0);
                        }
                        else
                        {
                            var bulgeSegment = poly.GetArcSegmentAt(orderedSplits.Last());
                            var check = (bulgeSegment.StartPoint - lastPoint).Length;
                            if (check <= Tools.Common.Common.TINY)
                            {
                                plotBoundary.AddVertexAt(plotBoundary.NumberOfVertices, new Point2d(bulgeSegment.EndPoint.X, bulgeSegment.EndPoint.Y), poly.GetBulgeAt(orderedSplits.Last()), 0, 0);
                            }
                            else
                            {
                                plotBoundary.AddVertexAt(plotBoundary.NumberOfVertices, new Point2d(bulgeSegment.StartPoint.X, bulgeSegment.StartPoint.Y), poly.GetBulgeAt(orderedSplits.Last()), 0, 0);
                            }
                        }

                        // A trial offset of one unit, used only to decide which side of the front
                        // line the parcel lies on.
                        double offSetPoly = Tools.Common.Common.DOUBLE_ZERO;

                        if (shouldHighlight == true)
                            offSetPoly = Tools.Common.Common.DOUBLE_ONE;
                        else
                            offSetPoly = Tools.Common.Common.DOUBLE_NEGATIVE_ONE;

                        var result = plotBoundary.GetOffsetCurves(offSetPoly).OfType<Polyline>().FirstOrDefault();

                        double offset = Tools.Common.Common.DOUBLE_ZERO;

                        // Both regions are built from curves. A null region means the trial offset
                        // or the parcel could not form a region, and the command stops.
                        using (var bounds = CreateRegion(result))
                        using (var poester2 = CreateRegion(poly))
                        {
                            if (poester2 == null || bounds == null)
                                return;

                            var ext = poester2.Area;

                            // Intersects the parcel region with the region of the offset curve. If
                            // the result is smaller than the whole parcel, later offsets use the
                            // sign -1; otherwise they use +1. The sign multiplies every offset
                            // distance in the search below.
                            poester2.BooleanOperation(BooleanOperationType.BoolIntersect, bounds);

                            if (poester2.Area < ext)
                            {
                                offset = Tools.Common.Common.DOUBLE_NEGATIVE_ONE;
                            }
                            else
                            {
                                offset = Tools.Common.Common.DOUBLE_ONE;
                            }
                        }

                        var allowedTotalDistance = new PromptDoubleOptions(string.Concat(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.QUESTION, 23821), Tools.Common.I18N.GetString(Tools.Common.I18N.Category.QUESTION, 181613)));

                        allowedTotalDistance.AllowZero = false;
                        allowedTotalDistance.AllowNegative = false;
                        // The default shown is the parcel area divided by dwgScale. The value
                        // entered is compared against strip areas as the target area.
                        allowedTotalDistance.DefaultValue = poly.Area / Tools.Common.Common.dwgScale;
                        allowedTotalDistance.UseDefaultValue = true;

                        PromptDoubleResult pdr = ed.GetDouble(allowedTotalDistance);

                        // Only Cancel aborts here; any other status continues with pdr.Value.
                        if (pdr.Status == PromptStatus.Cancel) { return; }

                        double totalWidth = pdr.Value;

                        // First guess of the offset distance: area divided by front-line length,
                        // as if the strip were a rectangle. For example, a target of 100 along a
                        // 20-unit front gives 5.
                        double oneDistancePerCut = totalWidth / plotBoundary.Length;

                        bool isDone = true;

                        double growth_factor = oneDistancePerCut;

                        bool flipped = false;
                        double previous_area = -1;

                        // Each pass offsets the front line by growth_factor times the sign,
                        // intersects that region with the parcel, and measures the overlap area.
                        while (isDone)
                        {
                            var resultBounds = plotBoundary.GetOffsetCurves(growth_factor * offset).OfType<Polyline>().FirstOrDefault();

                            if (resultBounds == null)
                            {
                                Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181632));
                                return;
                            }

                            double current_area = 0;
                            double calculated_factor = 0;

                            try
                            {
                                using (var checkBounds = CreateRegion(resultBounds))
                                using (var plotRegion = CreateRegion(poly))
                                {
                                    plotRegion.BooleanOperation(BooleanOperationType.BoolIntersect, checkBounds);
                                    current_area = plotRegion.Area;

                                    // A zero overlap means the offset went away from the parcel.
                                    // The sign is reversed once and the same distance is retried.
                                    // A second zero in a row ends the command.
                                    if (current_area == 0)
                                    {
                                        if (flipped)
                                        {
                                            Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181632));
                                            return;
                                        }
                                        flipped = true;
                                        offset = -offset;
                                        continue;
                                    }
                                    // Reset after any non-zero area, so a later zero may flip the
                                    // sign again.
                                    flipped = false;
                                }
                            }
                            catch (Teigha.Runtime.Exception teiEx)
                            {
                                // A region or Boolean failure shows a message, writes the engine's
                                // text to the command line, and ends the command.
                                Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181651));
                                ed.WriteMessage("\n{0}", Tools.Common.I18N.GetString(Tools.Common.I18N.Category.INFORMATION, 159019, teiEx.Message));
                                return;
                            }
                            // The loop succeeds when the strip area is within TINY of the
                            // requested area. It has no iteration cap; it stops when the area
                            // no longer changes.
                            if (Math.Abs(totalWidth - current_area) <= Tools.Common.Common.TINY)
                            {
                                break;
                            }

                            // Only reached when the target is not met yet. The check compares
                            // against the area of the previous pass, which starts at -1 so the
                            // first pass cannot match it.
                            if (Math.Abs(current_area - previous_area) <= Tools.Common.Common.TINY)
                            {
                                Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181632));
                                return;
                            }
                            previous_area = current_area;

                            // Corrects the distance by the remaining area spread along the front.
                            // For example, with a target of 100, a 20-unit front and an area of
                            // 80, the factor grows from 5 to 6. An area above the target gives a
                            // negative correction.
                            calculated_factor = (totalWidth - current_area) / plotBoundary.Length;
                            growth_factor += calculated_factor;
                        }

                        // Rebuilds the offset once more with the distance that met the target.
                        var resultBoundsFinal = plotBoundary.GetOffsetCurves(growth_factor * offset).OfType<Polyline>().FirstOrDefault();

                        if (resultBoundsFinal == null)
                        {
                            Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181632));
                            return;
                        }

                        var remainder = new Polyline();

                        using (var rMaybe_Plot = CreateRegion(resultBoundsFinal))
                        {
                            using (var rBounds_Plot = CreateRegion(poly))
                            {
                                // The strip is the offset region clipped to the parcel, converted
                                // back into a closed polyline.
                                rBounds_Plot.BooleanOperation(BooleanOperationType.BoolIntersect, rMaybe_Plot);
                                resultBoundsFinal = RegionToPolyline(rBounds_Plot);
                            }

                            using (var rMaybe_Bounds = CreateRegion(poly))
                            using (var rParcel = CreateRegion(resultBoundsFinal))
                            {
                                if (rParcel == null)
                                {
                                    Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181632));
                                    return;
                                }

                                // The remainder is the parcel minus the strip. An empty or
                                // zero-area remainder stops the command, so both outputs always
                                // exist when the commit is reached.
                                rMaybe_Bounds.BooleanOperation(BooleanOperationType.BoolSubtract, rParcel);
                                remainder = RegionToPolyline(rMaybe_Bounds);

                                if (remainder == null || remainder.Area == 0)
                                {
                                    Tools.Common.Common.ShowMessage(Tools.Common.I18N.GetString(Tools.Common.I18N.Category.ERROR, 181632));
                                    return;
                                }
                            }
                        }

                        polyEntity.UpgradeOpen();
                        polyEntity.DowngradeOpen();

                        // Group code 1001 carries the registered application name. Every XData
                        // block must start with it, so the 1002 entry follows it.
                        var addXData = new ResultBuffer();

                        addXData.Add(new TypedValue(1001, Settings.XdataApps.LOT_SD_XDataAppName));
                        addXData.Add(new TypedValue(1002, Tools.Common.Common.PARCEL_PLOT_XDATA()));

                        // The same buffer is assigned to both new polylines.
                        resultBoundsFinal.XData = addXData;
                        resultBoundsFinal.Layer = CYLAVIO.Settings.Cadaster_Settings.PLOT_BOUNDARY;

                        // Store it in the model space, appending at the end off
                        // any existing items in the object database
                        //
                        modelSpace.AppendEntity(resultBoundsFinal);
                        tr.AddNewlyCreatedDBObject(resultBoundsFinal, true);
                        // Colour index 256 means ByLayer, so both outlines take the PLOT_BOUNDARY
                        // layer colour.
                        resultBoundsFinal.ColorIndex = 256;

                        modelSpace.AppendEntity(remainder);
                        tr.AddNewlyCreatedDBObject(remainder, true);
                        remainder.ColorIndex = 256;
                        remainder.Layer = CYLAVIO.Settings.Cadaster_Settings.PLOT_BOUNDARY;
                        remainder.XData = addXData;

                        // The transaction is committed only here; every earlier return leaves it
                        // uncommitted.
                        tr.Commit();
                    }
                }
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns.
                if (highlighter != null)
                    highlighter.Dispose();
            }
            // Reached only when the try block completes normally. The returns inside it skip these
            // two clears.
            Tools.Common.Common.ClearTransient_BreakLines();
            Tools.Common.Common.ClearTransient_LineHighlight();
        }

        /// <summary>
        /// Returns the position k where the sorted list jumps by more than one from k to k+1, or -1
        /// if every step is 1. For example, [0,1,7,8] returns 1, and [2,3,4] returns -1. Lists with
        /// fewer than two entries return -1.
        /// </summary>
        private static int FindSplitGap(List<int> sortedSplits)
        {
            for (int k = 0; k < sortedSplits.Count - 1; k++)
            {
                if (sortedSplits[k + 1] - sortedSplits[k] > 1)
                    return k;
            }
            return -1;
        }

        /// <summary>
        /// Builds a region from a single curve and returns the first region created, or null when
        /// the curve is null or no region results. Callers own the returned region and dispose it
        /// with using.
        /// </summary>
        private static Region CreateRegion(Curve boundary)
        {
            if (boundary == null)
                return null;

            var curves = new DBObjectCollection();
            curves.Add(boundary);

            var regions = Region.CreateFromCurves(curves);
            return regions.Count > 0 ? regions[0] as Region : null;
        }

        /// <summary>
        /// Explodes the region into its edge curves and chains them into a closed polyline. Each
        /// step takes the curve that starts or ends at the current point and turns it when only its
        /// end matches. If no curve touches the current point, the first curve left is taken
        /// instead. Returns null when the region yields no curves.
        /// </summary>
        private static Polyline RegionToPolyline(Region region)
        {
            var pieces = new DBObjectCollection();
            region.Explode(pieces);

            var curves = pieces.OfType<Curve>().ToList();
            if (curves.Count == 0)
                return null;

            var outline = new Polyline();
            Point3d current = curves[0].StartPoint;

            while (curves.Count > 0)
            {
                var next = curves.FirstOrDefault(cv => cv.StartPoint.IsEqualTo(current) || cv.EndPoint.IsEqualTo(current)) ?? curves[0];
                // True when the curve has to be walked from its end to its start to continue the
                // chain.
                bool reversed = !next.StartPoint.IsEqualTo(current) && next.EndPoint.IsEqualTo(current);

                Point3d start = reversed ? next.EndPoint : next.StartPoint;
                Point3d end = reversed ? next.StartPoint : next.EndPoint;

                double bulge = 0;
                var arc = next as Arc;
                if (arc != null)
                {
                    // The arc sweep is measured from start angle to end angle and wrapped into 0
                    // to 2π. For example, start 5.5 and end 0.5 gives -5, which becomes about
                    // 1.283.
                    double sweep = arc.EndAngle - arc.StartAngle;
                    if (sweep < 0)
                        sweep += 2 * Math.PI;

                    // Bulge is the tangent of a quarter of the sweep: a half circle (π) gives 1,
                    // and a quarter circle gives about 0.414. The sign follows the arc normal and
                    // is negated when the arc is walked in reverse.
                    bulge = Math.Tan(sweep / 4) * (arc.Normal.Z < 0 ? -1 : 1);
                    if (reversed)
                        bulge = -bulge;
                }

                outline.AddVertexAt(outline.NumberOfVertices, new Point2d(start.X, start.Y), bulge, 0, 0);
                current = end;
                curves.Remove(next);
            }

            outline.Closed = true;

            // The exploded pieces are only read for their points and angles, so they are disposed
            // once the outline is built.
            foreach (DBObject piece in pieces)
                piece.Dispose();

            return outline;
        }
    }
}
