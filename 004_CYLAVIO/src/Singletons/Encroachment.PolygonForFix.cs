/*
 * Turns contours into TriangleNet polygons and tidies them. A contour can get its first point
 * appended again, then have its points collapsed to one per coordinate key, and those points plus
 * segments joining neighbouring points are added to a polygon. A polygon can also be rebuilt from
 * its distinct points with every segment remapped onto them, and its segments can be checked
 * pairwise, throwing a formatted exception when a pair is reported as intersecting. LINQ key and
 * selector delegates are created on first use and kept in static Cache fields for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet.Geometry;

namespace Singletons
{
    internal partial class TinCommands2
    {
        /// <summary>
        /// Returns a new Contour built over the list from contour.Points; when the test below
        /// holds, the first point is appended to that same list before it is wrapped.
        /// </summary>
        public static Contour NormalizeContour(Contour contour)
        {
            if ((object)contour == null)
            {
                throw new ArgumentNullException(StringTable.ReadInternedString(190791));
            }
            List<Vertex> points = contour.Points;
            // The first and last points are compared after rounding X and Y to configured digit
            // counts, so endpoints that differ only beyond that precision count as equal; lists at
            // or below the count limit are decided by the count branch alone.
            if ((points.Count <= ResourceConstants.ReadInt32(225000) ? ResourceConstants.ReadInt32(225028) : Math.Round(points.First().X, ResourceConstants.ReadInt32(225004)) != Math.Round(points.Last().X, ResourceConstants.ReadInt32(225008)) ? ResourceConstants.ReadInt32(225024) : ((Math.Round(points.First().Y, ResourceConstants.ReadInt32(225012)) == Math.Round(points.Last().Y, ResourceConstants.ReadInt32(225016)) ? 1 : 0) == ResourceConstants.ReadInt32(225020) ? 1 : 0)) != 0)
            {
                points.Add(points.First());
            }

            return new Contour(points, ResourceConstants.ReadInt32(225032), ResourceConstants.ReadInt32(225036) != 0);
        }

        private static Contour CreateDistinctContour(Contour contour, Polygon polygon)
        {
            if (((object)contour == null ? ResourceConstants.ReadInt32(225040) : (object)polygon == null ? 1 : 0) != 0)
            {
                throw new ArgumentNullException(StringTable.ReadInternedString(190824));
            }

            // GroupBy keys each vertex by a coordinate pair and keeps one vertex per group; LINQ
            // GroupBy yields groups in order of first appearance, so the surviving points keep the
            // contour's original order.
            List<Vertex> list = contour.Points.GroupBy(Cache.VertexToCoordinate ?? (Cache.VertexToCoordinate = new Func<Vertex, (double, double)>(Cache.Instance.VertexToPointKey))).Select(Cache.GroupFirstVertex ?? (Cache.GroupFirstVertex = new Func<IGrouping<(double, double), Vertex>, Vertex>(Cache.Instance.SelectFirstInGroup))).ToList();
            return new Contour(list, ResourceConstants.ReadInt32(225044), ResourceConstants.ReadInt32(225048) != 0);
        }

        public static Polygon AddContourToPolygon(Polygon polygon, Contour contour)
        {
            if (((object)polygon == null ? ResourceConstants.ReadInt32(225052) : (object)contour == null ? 1 : 0) != 0)
            {
                throw new ArgumentNullException(StringTable.ReadInternedString(190736));
            }

            // Duplicates are removed first so that neither the vertex pass nor the segment pass
            // sees a repeated coordinate.
            Contour distinctContour = CreateDistinctContour(contour, polygon);
            foreach (Vertex vertex in distinctContour.Points)
            {
                LocationMatcher matcher = new LocationMatcher();
                matcher.Anchor = vertex;
                // Each distinct vertex is tested against the polygon's current points, which
                // include vertices added earlier in this loop.
                if ((polygon.Points.Any(new Func<Vertex, bool>(matcher.MatchesSameLocation)) ? 1 : 0) == ResourceConstants.ReadInt32(225056))
                {
                    polygon.Add(matcher.Anchor);
                }
            }

            // Segments are only added when the distinct contour has more points than the
            // configured minimum.
            if (distinctContour.Points.Count > ResourceConstants.ReadInt32(225060))
            {
                for (int i = ResourceConstants.ReadInt32(225064); i < distinctContour.Points.Count; i += ResourceConstants.ReadInt32(225076))
                {
                    Vertex start = distinctContour.Points[i];
                    // The modulo keeps the second index inside the list, so an index past the end
                    // wraps back to the start and the last segment joins the ring to its first
                    // point.
                    Vertex end = distinctContour.Points[(i + ResourceConstants.ReadInt32(225068)) % distinctContour.Points.Count];
                    polygon.Add(new Segment(start, end), ResourceConstants.ReadInt32(225072) != 0);
                }
            }

            return polygon;
        }

        public static Polygon RebuildPolygon(Polygon polygon)
        {
            SegmentRemapper remapper = new SegmentRemapper();
            if ((object)polygon == null)
            {
                throw new ArgumentNullException(StringTable.ReadInternedString(190879));
            }

            // A copy of the points is taken so grouping and mapping work from a fixed snapshot.
            List<Vertex> list = polygon.Points.ToList();
            List<Vertex> src = list.GroupBy(Cache.VertexPositionKey ?? (Cache.VertexPositionKey = new Func<Vertex, (double, double)>(Cache.Instance.VertexToCoordinates))).Select(Cache.GroupKeepVertex ?? (Cache.GroupKeepVertex = new Func<IGrouping<(double, double), Vertex>, Vertex>(Cache.Instance.TakeFirstOfGroup))).ToList();
            remapper.VertexMap = new Dictionary<Vertex, Vertex>();
            foreach (Vertex item in list)
            {
                AnchoredOrderMatcher matcher = new AnchoredOrderMatcher();
                matcher.Anchor = item;
                // First throws InvalidOperationException when no distinct vertex satisfies the
                // predicate for this vertex.
                Vertex vertex = src.First(new Func<Vertex, bool>(matcher.IsBeforeInLexOrder));
                // Dictionary.Add throws on a key already present, so presence is tested before
                // adding; repeated vertices keep their first mapping.
                if ((remapper.VertexMap.ContainsKey(matcher.Anchor) ? 1 : 0) == ResourceConstants.ReadInt32(225212))
                {
                    remapper.VertexMap.Add(matcher.Anchor, vertex);
                }
            }

            // Segments are filtered and then rewritten through VertexMap, so their endpoints refer
            // to the distinct vertices added to the new polygon.
            List<Segment> list2 = polygon.Segments.Where(new Func<ISegment, bool>(remapper.IsKeptSegment)).Select(new Func<ISegment, Segment>(remapper.MapSegment)).ToList();
            // A fresh Polygon is returned; the input polygon is left as it was.
            Polygon result = new Polygon();
            foreach (Vertex vertex in src)
            {
                result.Add(vertex);
            }

            foreach (Segment segment in list2)
            {
                result.Add(segment, ResourceConstants.ReadInt32(225216) != 0);
            }

            return result;
        }

        public static void CheckSegmentIntersections(Polygon polygon)
        {
            List<Vertex> c = polygon.Points;
            // Vertices are grouped by location and the groups that the predicate marks as having
            // duplicates are kept.
            List<IGrouping<(double, double), Vertex>> list = c.GroupBy(Cache.VertexGroupKey ?? (Cache.VertexGroupKey = new Func<Vertex, (double, double)>(Cache.Instance.VertexToLocation))).Where(Cache.GroupHasDuplicate ?? (Cache.GroupHasDuplicate = new Func<IGrouping<(double, double), Vertex>, bool>(Cache.Instance.HasDuplicates))).ToList();
            if (list.Any())
            {
                // If any such group exists the method returns without testing segments and without
                // throwing.
                return;
            }

            List<ISegment> edges = polygon.Segments.ToList();
            for (int i = ResourceConstants.ReadInt32(225220); i < edges.Count; i += ResourceConstants.ReadInt32(225252))
            {
                // The inner index starts past the outer one, so each unordered pair of segments is
                // visited once and no segment is paired with itself.
                for (int j = i + ResourceConstants.ReadInt32(225224); j < edges.Count; j += ResourceConstants.ReadInt32(225248))
                {
                    ISegment first = edges[i];
                    ISegment second = edges[j];
                    if (SegmentsIntersect(first, second))
                    {
                        string format = StringTable.ReadInternedString(191070);
                        object[] args = new object[ResourceConstants.ReadInt32(225228)];
                        args[ResourceConstants.ReadInt32(225232)] = first.GetVertex(0);
                        args[ResourceConstants.ReadInt32(225236)] = first.GetVertex(1);
                        args[ResourceConstants.ReadInt32(225240)] = second.GetVertex(0);
                        args[ResourceConstants.ReadInt32(225244)] = second.GetVertex(1);
                        // The message formats both endpoints of each of the two segments, taken
                        // with GetVertex(0) and GetVertex(1).
                        throw new Exception(string.Format(format, args));
                    }
                }
            }
        }

        private static bool SegmentsIntersect(ISegment first, ISegment second)
        {
            return ResourceConstants.ReadInt32(225256) != 0;
        }
    }
}
