/*
 * Turns a section polyline drawn over contour polylines into a scaled profile drawing.
 * IntersectPolylines samples each contour where it crosses the section, giving ModelPoints that
 * carry the contour's elevation. SetDistancesAlongPolyline then fills each point's Length with its
 * distance from the section's start, and NormalizeListElevations shifts those lengths so the first
 * point sits at zero. The elevation band helpers turn the lowest and highest samples into whole
 * numbers. CreateProfilePolyline, BuildHatchLines and CreateHatchLabels take such a value as
 * minElevation, together with one origin and vertical scale, so the graph, axes and labels can
 * share one frame. The other helpers offset, join, list and reverse polylines, and set the editor
 * view.
 */
using System;
using System.Collections.Generic;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Exception = Teigha.Runtime.Exception;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models;

namespace Singletons
{
    /// <summary>
    /// All members are static and take their inputs as arguments, so the class keeps no state
    /// between calls; several of them write progress to the active document's editor.
    /// </summary>
    class ProfileBuilder
    {
        /// <summary>
        /// Centres a new view on the midpoint of the two corners and sizes it to their X and Y
        /// spans; Z is ignored. secondCorner must lie above and to the right of firstCorner, or
        /// Width or Height comes out negative. Example: corners (0,0) and (200,100) give centre
        /// (100,50), width 200 and height 100.
        /// </summary>
        public static void ZoomViewToPoints(Editor editor, Point3d firstCorner, Point3d secondCorner)
        {
            Point2d minPoint = new Point2d(firstCorner.X, firstCorner.Y);
            Point2d maxPoint = new Point2d(secondCorner.X, secondCorner.Y);
            ViewTableRecord view = new ViewTableRecord();
            view.CenterPoint = new Point2d((minPoint.X + maxPoint.X) / 2, (minPoint.Y + maxPoint.Y) / 2);
            view.Width = maxPoint.X - minPoint.X;
            view.Height = maxPoint.Y - minPoint.Y;
            editor.SetCurrentView(view);
        }

        /// <summary>
        /// Subtracts the first point's Length from every point, so the first becomes 0 and the rest
        /// are measured from it. The list must be non-empty and should be ordered by Length.
        /// Example: lengths 12, 30 and 45 become 0, 18 and 33, while an unordered list can yield
        /// negative values.
        /// </summary>
        public static void NormalizeListElevations(List<ModelPoint> points, Polyline polyline)
        {
            // Read once before the loop, because the first iteration sets points[0].Length to 0
            // and later reads would subtract nothing.
            double startDistance = points[0].Length;

            foreach (ModelPoint point in points)
            {
                point.Length = point.Length - startDistance;
            }

        }
        /// <summary>
        /// Fills each point's Length with its distance from the polyline's start, measured at the
        /// point's closest position on the polyline at zero Z. If the distance cannot be computed,
        /// the point keeps its earlier Length, a message is written and the loop moves on.
        /// </summary>
        public static void SetDistancesAlongPolyline(List<ModelPoint> points, Polyline polyline)
        {
            foreach (ModelPoint point in points)
            {
                try
                {
                    // Writes the point's X and Y before measuring, so a failure message printed
                    // next follows the coordinates of the point that failed.
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(string.Concat(StringTable.ReadInternedString(23821), point.x, StringTable.ReadInternedString(29358), point.y));
                    point.Length = GetDistanceAlongCurve(polyline, new Point3d(point.x, point.y, 0));
                }
                catch (Exception)
                {
                    // Only the Teigha runtime exception aliased above is caught; other exception
                    // types leave the method and stop the loop.
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n 無法創建折線");

                }
            }


        }

        /// <summary>
        /// Projects the location onto the curve, turns that projection into a parameter and then
        /// into a distance, and measures the result from the curve's start.
        /// </summary>
        public static double GetDistanceAlongCurve(Curve curve, Point3d location)
        {
            // 获取给定点在曲线上的最近参数
            Point3d closestPoint = curve.GetClosestPointTo(location, true);
            // With extend set to true, the closest point may lie on the curve's extension beyond
            // an end rather than on the curve itself.
            double closestParameter = curve.GetParameterAtPoint(closestPoint);

            // 获取起点和给定点在曲线上的长度
            double closestDistance = curve.GetDistanceAtParameter(closestParameter);
            // Subtracted so the result is relative to StartParam, even for a curve whose distance
            // there is not zero.
            double startDistance = curve.GetDistanceAtParameter(curve.StartParam);

            // 返回从起点到给定点的长度
            return (closestDistance - startDistance);
        }

        /// <summary>
        /// Prompts for a selection and uses only the first selected object. Returns null if the
        /// prompt does not end with OK or that object is not a Polyline. The returned polyline is
        /// opened through the caller's transaction, so that transaction must stay open while it is
        /// used.
        /// </summary>
        public static Polyline PromptPolylineSelection(Document document, Transaction transaction)
        {
            LanlaZa.EditorInput.Editor editor = document.Editor;
            LanlaZa.EditorInput.PromptSelectionOptions options = new PromptSelectionOptions {
                AllowDuplicates = false,
                RejectObjectsOnLockedLayers = true,
                RejectObjectsFromNonCurrentSpace = true
            };

            LanlaZa.EditorInput.PromptSelectionResult result = editor.GetSelection(options);

            // 检查选择的结果
            if (result.Status != LanlaZa.EditorInput.PromptStatus.OK) return null;

            // 获取用户选择的多段线的ObjectId
            ObjectId[] selectedIds = result.Value.GetObjectIds();
            // Only the first id is used; any other selected objects are ignored.
            ObjectId selectedId = selectedIds[0];

            // 获取多段线对象
            Entity entity = (Entity)transaction.GetObject(selectedId, OpenMode.ForRead);

            // 检查对象是否是多段线
            if (entity is Polyline)
            {
                // Reopened for write because the next line changes its Elevation.
                Polyline polyline = transaction.GetObject(entity.ObjectId, OpenMode.ForWrite) as Polyline;
                polyline.Elevation = 0;    //设定为地面高程
                return polyline;
            }
            else return null;
        }

        /// <summary>
        /// Draws the axes as lines: a vertical axis from origin up to range × verticalScale, a
        /// left-pointing tick every elevationStep, a horizontal baseline to the right of origin,
        /// and a downward tick every horizontalStep. Both steps must be positive, or the loops
        /// never end. Example: elevations 11 to 20 with step 2 give range 9 and ticks at offsets 0,
        /// 2, 4, 6 and 8, so the top of the axis gets no tick.
        /// </summary>
        public static List<Line> BuildHatchLines(int minElevation, int maxElevation, int elevationStep, int tickLength, Point2d origin, double verticalScale, double width, int horizontalStep)
        {
            List<Line> lines = new List<Line>();
            int range = maxElevation - minElevation;
            Line line = new Line(new Point3d(origin.X, origin.Y, 0), new Point3d(origin.X, origin.Y + range * verticalScale, 0));
            lines.Add(line);
            // i is an offset from minElevation, so tick i sits at origin.Y + i × verticalScale,
            // the same scaling CreateProfilePolyline uses with (Z − minElevation).
            for (int i = 0; i <= range; i += elevationStep)
            {
                line = new Line(new Point3d(origin.X, origin.Y + i * verticalScale, 0), new Point3d(origin.X - ResourceConstants.ReadDouble(156840), origin.Y + i * verticalScale, 0));
                lines.Add(line);
            }
            // The baseline is drawn from its right end back to origin; its length is width plus a
            // stored constant.
            line = new Line(new Point3d(origin.X + width + ResourceConstants.ReadDouble(156860), origin.Y, 0), new Point3d(origin.X, origin.Y, 0));
            lines.Add(line);
            // j is an int compared with a double bound, so ticks fall at 0, horizontalStep, 2 ×
            // horizontalStep and so on, up to the last multiple not beyond that bound.
            for (int j = 0; j <= width + ResourceConstants.ReadDouble(156912); j += horizontalStep)
            {
                line = new Line(new Point3d(origin.X + j, origin.Y, 0), new Point3d(origin.X + j, origin.Y - ResourceConstants.ReadDouble(156896), 0));
                lines.Add(line);
            }

            return lines;
        }


        /// <summary>
        /// Labels every tenth sample, starting at index 0, with its elevation rounded to two
        /// decimals. Each label sits at the sample's Length along the baseline, in a row 3 ×
        /// textHeight below origin. With 25 points, indexes 0, 10 and 20 get labels.
        /// </summary>
        public static List<DBText> CreateLeftDepthLabels(List<ModelPoint> points, Point2d origin, double verticalScale, double width, double textHeight)
        {
            double offset = 3.0 * textHeight;
            DBText text;
            List<DBText> texts = new List<DBText>();
            for (int i = 0; i < points.Count; i += 10)
            {
                text = new DBText();
                text.Height = textHeight;
                text.Position = new Point3d(origin.X + points[i].Length, origin.Y - offset, 0);
                // label refers to the same DBText as text, not a copy, so setting its TextString
                // sets the text being built.
                DBText label = text;
                double elevation = Math.Round(points[i].ZCoordinate, 2);
                label.TextString = Convert.ToString(elevation);
                // With centred alignment, AlignmentPoint, set equal to Position below, is the
                // point the text is placed about.
                text.HorizontalMode = TextHorizontalMode.TextCenter;
                text.VerticalMode = TextVerticalMode.TextVerticalMid;
                text.AlignmentPoint = new Point3d(origin.X + points[i].Length, origin.Y - offset, 0);
                text.Rotation = 0;
                texts.Add(text);
            }

            return texts;

        }

        /// <summary>
        /// Same layout as CreateLeftDepthLabels, but it labels every fortieth sample (0, 40, 80, …)
        /// with its distance, Length rounded to two decimals. These labels go in a row 6 ×
        /// textHeight below origin, so they fall in a lower row than the elevation labels.
        /// </summary>
        public static List<DBText> CreateRightDepthLabels(List<ModelPoint> points, Point2d origin, double verticalScale, double width, double textHeight)
        {
            double offset = 6.0 * textHeight;
            DBText text;
            List<DBText> texts = new List<DBText>();
            for (int i = 0; i < points.Count; i += 40)
            {
                text = new DBText();
                text.Height = textHeight;
                text.Position = new Point3d(origin.X + points[i].Length, origin.Y - offset, 0);
                DBText label = text;
                double distance = Math.Round(points[i].Length, 2);
                label.TextString = Convert.ToString(distance);
                text.HorizontalMode = TextHorizontalMode.TextCenter;
                text.VerticalMode = TextVerticalMode.TextVerticalMid;
                text.AlignmentPoint = new Point3d(origin.X + points[i].Length, origin.Y - offset, 0);
                text.Rotation = 0;
                texts.Add(text);
            }

            return texts;
        }

        /// <summary>
        /// Creates the number texts for the axes, stepping like BuildHatchLines. Vertical labels
        /// show the absolute elevation minElevation + i, right-aligned left of the axis. Example:
        /// minElevation 11 and i 4 give "15" at origin.Y + 4 × verticalScale. Horizontal labels
        /// show the distance j, centred below the baseline.
        /// </summary>
        public static List<DBText> CreateHatchLabels(int minElevation, int maxElevation, int elevationStep, int tickLength, Point2d origin, double verticalScale, double width, int horizontalStep, double textHeight)
        {
            List<DBText> texts = new List<DBText>();
            int range = maxElevation - minElevation;
            DBText text;
            for (int i = 0; i <= range; i += elevationStep)
            {
                text = new DBText();
                text.Height = textHeight;
                text.Position = new Point3d(origin.X - ResourceConstants.ReadDouble(157032), origin.Y + i * verticalScale, 0);
                DBText label = text;
                int elevation = minElevation + i;
                label.TextString = Convert.ToString(elevation);
                // With right alignment, the text's right end is placed at AlignmentPoint.
                text.HorizontalMode = TextHorizontalMode.TextRight;
                text.AlignmentPoint = new Point3d(origin.X - ResourceConstants.ReadDouble(157052), origin.Y + i * verticalScale, 0);
                texts.Add(text);
            }
            for (int j = 0; j <= width + ResourceConstants.ReadDouble(157116); j += horizontalStep)
            {
                text = new DBText();
                text.Height = textHeight;
                text.Position = new Point3d(origin.X + j, origin.Y - ResourceConstants.ReadDouble(157076), 0);
                text.TextString = Convert.ToString(j);
                text.HorizontalMode = TextHorizontalMode.TextCenter;
                text.VerticalMode = TextVerticalMode.TextVerticalMid;
                text.AlignmentPoint = new Point3d(origin.X + j, origin.Y - ResourceConstants.ReadDouble(157100), 0);
                texts.Add(text);
            }
            return texts;

        }
        /// <summary>
        /// Rounds the lowest elevation down and subtracts one, so the band reaches at least one
        /// whole unit below the lowest sample. Example: 12.3 gives 11 and −0.5 gives −2.
        /// </summary>
        public static int GetMinElevationBand(List<ModelPoint> points)
        {
            int band = 0;

            double elevation = GetMinElevation(points);

            band = (int)Math.Floor(elevation) - 1;


            return band;
        }

        /// <summary>
        /// Rounds the highest elevation up and adds one. Example: 18.2 gives 20 and 18.0 gives 19.
        /// </summary>
        public static int GetMaxElevationBand(List<ModelPoint> points)
        {
            int band = 0;

            double elevation = GetMaxElevation(points);

            band = (int)Math.Ceiling(elevation) + 1;


            return band;
        }

        /// <summary>
        /// Scans every point for the smallest ZCoordinate, starting from the first point's value;
        /// an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public static double GetMinElevation(List<ModelPoint> points)
        {
            double elevation = points[0].ZCoordinate;
            for (int i = 0; i < points.Count; i += 1)
            {
                if (points[i].ZCoordinate < elevation) elevation = points[i].ZCoordinate;
            }
            return elevation;
        }

        /// <summary>
        /// Mirror of GetMinElevation for the largest ZCoordinate, with the same need for a
        /// non-empty list.
        /// </summary>
        public static double GetMaxElevation(List<ModelPoint> points)
        {
            double elevation = points[0].ZCoordinate;
            for (int i = 0; i < points.Count; i += 1)
            {
                if (points[i].ZCoordinate > elevation) elevation = points[i].ZCoordinate;
            }
            return elevation;
        }

        /// <summary>
        /// Adds one straight, zero-width vertex per sample, in list order, at X = origin.X + Length
        /// and Y = origin.Y + (Z − minElevation) × verticalScale. Example: origin (100, 50), scale
        /// 10, minElevation 11, Length 30 and Z 14.5 give (130, 85). Because vertices follow list
        /// order, points should be sorted by Length first.
        /// </summary>
        public static Polyline CreateProfilePolyline(List<ModelPoint> points, Point2d origin, double verticalScale, int minElevation)
        {
            Polyline polyline = new Polyline();
            int index = 0; 
            foreach (ModelPoint pt in points)
            {

                polyline.AddVertexAt(index, new Point2d(pt.Length + origin.X, (pt.ZCoordinate - minElevation) * verticalScale + origin.Y), 0, 0, 0);
                // Writes each vertex index and its distance to the command line as it is added.
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(string.Concat(StringTable.ReadInternedString(164420), index, StringTable.ReadInternedString(164427), pt.Length));
                index += 1;
            }
            return polyline;
        }

        /// <summary>
        /// Builds the same scaled X and Y as CreateProfilePolyline but keeps the real elevation as
        /// Z. The closed flag passed is true, so the last vertex is joined back to the first.
        /// </summary>
        public static Polyline3d CreateProfilePolyline3d(List<ModelPoint> points, Point2d origin, double verticalScale, int minElevation)
        {
            Point3dCollection vertices = new Point3dCollection();
            Point3d vertex;
            foreach (ModelPoint pt in points)
            {
                vertex = new Point3d(pt.Length + origin.X, (pt.ZCoordinate - minElevation) * verticalScale + origin.Y, pt.ZCoordinate);
                vertices.Add(vertex);
            }

            return new Polyline3d(Poly3dType.SimplePoly, vertices, true);
        }

        /// <summary>
        /// Every crossing point becomes a ModelPoint with the crossing's X and Y and the contour's
        /// own Elevation as its Z. Results follow contour order, not distance along the section.
        /// </summary>
        public static List<ModelPoint> IntersectPolylines(List<Polyline> contours, Line section)
        {
            Point3dCollection intersections = new Point3dCollection();
            List<ModelPoint> result = new List<ModelPoint>();
            foreach (Polyline contour in contours)
            {
                double elevation = contour.Elevation;
                // Flattening the contour to zero elevation finds its crossings in the z = 0 plane;
                // the original value is kept in elevation.
                contour.Elevation = 0.0;
                // The collection is reused for each contour, so it is cleared to keep one
                // contour's crossings from being added again for the next.
                intersections.Clear();
                // Only crossings on both the contour and the section count, so a contour that
                // stops short of the section yields no point. A contour that crosses more than
                // once adds one sample per crossing.
                contour.IntersectWith(section, Intersect.OnBothOperands, intersections, IntPtr.Zero, IntPtr.Zero);
                foreach (Point3d intersection in intersections)
                {
                    ModelPoint point = new ModelPoint(intersection.X, intersection.Y, elevation);
                    result.Add(point);
                }
                // Restores the contour's elevation, so on a normal return the caller's contours
                // are left as they were.
                contour.Elevation = elevation;
            }
            return result;
        }

        /// <summary>
        /// Same sampling as the Line overload, for a polyline section such as the one
        /// PromptPolylineSelection returns at zero elevation.
        /// </summary>
        public static List<ModelPoint> IntersectPolylines(List<Polyline> contours, Polyline section)
        {
            Point3dCollection intersections = new Point3dCollection();
            List<ModelPoint> result = new List<ModelPoint>();
            foreach (Polyline contour in contours)
            {
                double elevation = contour.Elevation;
                contour.Elevation = 0.0;
                intersections.Clear();

                contour.IntersectWith(section, Intersect.OnBothOperands, intersections, IntPtr.Zero, IntPtr.Zero);
                foreach (Point3d intersection in intersections)
                {
                    ModelPoint point = new ModelPoint(intersection.X, intersection.Y, elevation);
                    result.Add(point);
                }
                contour.Elevation = elevation;
            }
            return result;
        }

        /// <summary>
        /// Builds a closed band from copies of source offset by +distance and −distance. Mode 1
        /// joins the +distance copy forward to the −distance copy reversed, a band 2 × distance
        /// wide around source. Mode 2 joins the +distance copy to source reversed. Mode 3 joins
        /// source to the −distance copy reversed. Any other mode returns an empty closed polyline.
        /// </summary>
        public static Polyline OffsetPolyline(Polyline source, double distance, int mode, bool alternateBulge)
        {
            Polyline polyline = new Polyline();
            DBObjectCollection outsideOffsetCurves = source.GetOffsetCurves(distance);
            DBObjectCollection insideOffsetCurves = source.GetOffsetCurves(-distance);

            // Only the first curve of each offset result is used; if an offset yields several
            // pieces, the others are left out. A first curve of another type makes the cast throw
            // InvalidCastException.
            Polyline outsidePolyline = (Polyline)outsideOffsetCurves[0];
            Polyline insidePolyline = (Polyline)insideOffsetCurves[0];

            // endBulge goes on the last vertex of each half, that is, on the two segments that
            // cross from one side of the band to the other; alternateBulge swaps in a second
            // stored value.
            int endBulge = ResourceConstants.ReadInt32(157244);

            if (alternateBulge)
            {
                endBulge = ResourceConstants.ReadInt32(157248);
            }

            if (mode == 1)
            {
                for (int adr = 0; adr < outsidePolyline.NumberOfVertices; adr += 1)
                {
                    if (adr == outsidePolyline.NumberOfVertices - 1)
                    {
                        polyline.AddVertexAt(adr, new Point2d(outsidePolyline.GetPoint2dAt(adr).X, outsidePolyline.GetPoint2dAt(adr).Y), endBulge, ResourceConstants.ReadDouble(157320), ResourceConstants.ReadDouble(157328));
                    }
                    else
                    {
                        polyline.AddVertexAt(adr, new Point2d(outsidePolyline.GetPoint2dAt(adr).X, outsidePolyline.GetPoint2dAt(adr).Y), ResourceConstants.ReadDouble(157336), ResourceConstants.ReadDouble(157344), ResourceConstants.ReadDouble(157352));
                    }
                }

                // adr walks the −distance copy from its last vertex back to its first, while adr2
                // appends after the vertices already added. Example: 4 outer and 4 inner vertices
                // give outline indexes 0–3 for the outer copy and 4–7 for the inner copy reversed.
                for (int adr = insidePolyline.NumberOfVertices - 1, adr2 = polyline.NumberOfVertices; adr >= 0; adr -= 1, adr2 += 1)
                {
                    // The reversed half ends at its vertex 0; the bulge set here shapes the
                    // closing segment back to outline vertex 0 once Closed is set.
                    if (adr == 0)
                    {
                        polyline.AddVertexAt(adr2, new Point2d(insidePolyline.GetPoint2dAt(adr).X, insidePolyline.GetPoint2dAt(adr).Y), endBulge, ResourceConstants.ReadDouble(157372), ResourceConstants.ReadDouble(157380));
                    }
                    else
                    {
                        polyline.AddVertexAt(adr2, new Point2d(insidePolyline.GetPoint2dAt(adr).X, insidePolyline.GetPoint2dAt(adr).Y), ResourceConstants.ReadDouble(157388), ResourceConstants.ReadDouble(157396), ResourceConstants.ReadDouble(157404));
                    }
                }

            }


            if (mode == 2)
            {
                for (int adr = 0; adr < outsidePolyline.NumberOfVertices; adr += 1)
                {
                    if (adr == outsidePolyline.NumberOfVertices - 1)
                    {
                        polyline.AddVertexAt(adr, new Point2d(outsidePolyline.GetPoint2dAt(adr).X, outsidePolyline.GetPoint2dAt(adr).Y), endBulge, ResourceConstants.ReadDouble(157504), ResourceConstants.ReadDouble(157512));
                    }
                    else
                    {
                        polyline.AddVertexAt(adr, new Point2d(outsidePolyline.GetPoint2dAt(adr).X, outsidePolyline.GetPoint2dAt(adr).Y), ResourceConstants.ReadDouble(157520), ResourceConstants.ReadDouble(157528), ResourceConstants.ReadDouble(157536));
                    }
                }

                // The second half here is source itself, reversed, instead of an offset copy.
                for (int adr = source.NumberOfVertices - 1, adr2 = polyline.NumberOfVertices; adr >= 0; adr -= 1, adr2 += 1)
                {
                    if (adr == 0)
                    {
                        polyline.AddVertexAt(adr2, new Point2d(source.GetPoint2dAt(adr).X, source.GetPoint2dAt(adr).Y), endBulge, ResourceConstants.ReadDouble(157556), ResourceConstants.ReadDouble(157564));
                    }
                    else
                    {
                        polyline.AddVertexAt(adr2, new Point2d(source.GetPoint2dAt(adr).X, source.GetPoint2dAt(adr).Y), ResourceConstants.ReadDouble(157572), ResourceConstants.ReadDouble(157580), ResourceConstants.ReadDouble(157588));
                    }
                }

            }


            if (mode == 3)
            {
                // The first half here is source itself, walked forward.
                for (int adr = 0; adr < source.NumberOfVertices; adr += 1)
                {
                    if (adr == source.NumberOfVertices - 1)
                    {
                        polyline.AddVertexAt(adr, new Point2d(source.GetPoint2dAt(adr).X, source.GetPoint2dAt(adr).Y), endBulge, ResourceConstants.ReadDouble(157688), ResourceConstants.ReadDouble(157696));
                    }
                    else
                    {
                        polyline.AddVertexAt(adr, new Point2d(source.GetPoint2dAt(adr).X, source.GetPoint2dAt(adr).Y), ResourceConstants.ReadDouble(157704), ResourceConstants.ReadDouble(157712), ResourceConstants.ReadDouble(157720));
                    }
                }

                for (int adr = insidePolyline.NumberOfVertices - 1, adr2 = polyline.NumberOfVertices; adr >= 0; adr -= 1, adr2 += 1)
                {
                    if (adr == 0)
                    {
                        polyline.AddVertexAt(adr2, new Point2d(insidePolyline.GetPoint2dAt(adr).X, insidePolyline.GetPoint2dAt(adr).Y), endBulge, ResourceConstants.ReadDouble(157740), ResourceConstants.ReadDouble(157748));
                    }
                    else
                    {
                        polyline.AddVertexAt(adr2, new Point2d(insidePolyline.GetPoint2dAt(adr).X, insidePolyline.GetPoint2dAt(adr).Y), ResourceConstants.ReadDouble(157756), ResourceConstants.ReadDouble(157764), ResourceConstants.ReadDouble(157772));
                    }
                }

            }
            // Closing adds the segment from the last vertex back to the first, so the two halves
            // form one outline.
            polyline.Closed = true;
            return polyline;
        }

        public static Point3d MidPoint(Point3d firstPoint, Point3d secondPoint)
        {
            return new Point3d((firstPoint.X + secondPoint.X) / 2, (firstPoint.Y + secondPoint.Y) / 2, (firstPoint.Z + secondPoint.Z) / 2);
        }

        /// <summary>
        /// Same average as the two-point overload, taken from the line's start and end points.
        /// </summary>
        public static Point3d MidPoint(Line line)
        {
            Point3d midPoint = new Point3d();


            double midX = ( line.EndPoint.X + line.StartPoint.X ) / 2;
            double midY = ( line.EndPoint.Y + line.StartPoint.Y ) / 2;
            double midZ = ( line.EndPoint.Z + line.StartPoint.Z ) / 2;

            midPoint = new Point3d( midX, midY, midZ );
            return midPoint;
        }

        /// <summary>
        /// Points the caller's reference at the first curve offset by distance and leaves the old
        /// target object unchanged; target becomes null if that curve is not a Polyline.
        /// </summary>
        public static void SetOffsetPolyline(Polyline source, ref Polyline target, double distance)
        {
            DBObjectCollection outsideOffsetCurves = source.GetOffsetCurves(distance);
            target = outsideOffsetCurves[0] as Polyline;
        }

        /// <summary>
        /// Appends the point as a new last vertex; Z is dropped, and the bulge and widths come from
        /// stored constants.
        /// </summary>
        public static void AppendPointToPolyline(Point3d point, ref Polyline polyline)
        {
            polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(point.X, point.Y), ResourceConstants.ReadDouble(157852), ResourceConstants.ReadDouble(157860), ResourceConstants.ReadDouble(157868));
        }
        /// <summary>
        /// Copies source's vertex positions onto the end of target, changing target in place and
        /// returning that same object. Bulges and widths come from stored constants, not from
        /// source. Example: a target with 3 vertices and a source with 2 give adr1 values 3 and 4,
        /// which read source vertices 0 and 1.
        /// </summary>
        public static Polyline AppendVertices(Polyline target, Polyline source)
        {
            Polyline returnline = target;
            // Both counts are read before the loop because target.NumberOfVertices grows with each
            // added vertex.
            int iEnd = target.NumberOfVertices + source.NumberOfVertices;
            int admin = target.NumberOfVertices;
            for (int adr1 = admin; adr1 < iEnd; adr1 += 1)
            {
                target.AddVertexAt(adr1, source.GetPoint2dAt(adr1 - admin), ResourceConstants.ReadDouble(157876), ResourceConstants.ReadDouble(157884), ResourceConstants.ReadDouble(157892));
            }

            return returnline;
        }

        /// <summary>
        /// Lists the vertex positions in order as 3D points. For a closed polyline, the first point
        /// is added again at the end so the list also traces the closing segment. Arc bulges are
        /// not reflected; only the vertices are listed.
        /// </summary>
        public static Point3dCollection GetPolylinePoints(Polyline polyline)
        {
            Point3dCollection points = new Point3dCollection();
            for (int adr = 0; adr < polyline.NumberOfVertices; adr += 1)
            {
                points.Add(polyline.GetPoint3dAt(adr));
            }
            if (polyline.Closed)
            {
                int sdr5Search = points.Add(polyline.GetPoint3dAt(0));
            }
            return points;
        }





        /// <summary>
        /// Holds one vertex and the segment that ends at it, as read before ApplyProfileSegments
        /// rewrites the polyline; Elevation stores that segment's bulge.
        /// </summary>
        private struct ProfileSample
        {
            public Point2d Location;
            public double Elevation;
            public double StartWidth;
            public double EndWidth;
        }

        /// <summary>
        /// Reverses the polyline's direction in place: vertex order is flipped, each bulge is
        /// negated so arcs keep their shape, and start and end widths are swapped. Every vertex is
        /// captured first because the second loop overwrites them. Example: vertices A, B, C with
        /// bulges b0 (A to B) and b1 (B to C) become C, B, A with bulges −b1, −b0 and 0.
        /// </summary>
        public static Polyline ApplyProfileSegments(Polyline polyline)
        {
            List<ProfileSample> samples = new List<ProfileSample>(polyline.NumberOfVertices);
            for (int adr = 0; adr < polyline.NumberOfVertices; adr += 1)
            {
                ProfileSample sample = new ProfileSample();
                double bulge;
                // Vertex 0 ends no segment, so its stored bulge and widths are zero.
                if (adr * 1 == 0)
                {
                    bulge = 0;
                }
                else
                {
                    bulge = polyline.GetBulgeAt(adr - 1);
                }
                sample.Elevation = bulge;
                sample.StartWidth = adr * 1 > 0 ? polyline.GetStartWidthAt(adr - 1) : 0.0;
                sample.EndWidth = adr * 1 > 0 ? polyline.GetEndWidthAt(adr - 1) : 0.0;
                sample.Location = polyline.GetPoint2dAt(adr);
                samples.Add(sample);
            }
            for (int adr = 0; adr < polyline.NumberOfVertices; adr += 1)
            {
                // New vertex adr takes old vertex n − 1 − adr, whose stored segment is the one
                // that now runs from adr to adr + 1.
                ProfileSample reversed = samples[polyline.NumberOfVertices - (adr + 1)];
                polyline.SetPointAt(adr, reversed.Location);
                polyline.SetBulgeAt(adr, -reversed.Elevation);
                // The old end width becomes the new start width because the segment is now walked
                // the other way.
                polyline.SetStartWidthAt(adr, reversed.EndWidth);
                polyline.SetEndWidthAt(adr, reversed.StartWidth);
            }
            return polyline;
        }
    }
}
