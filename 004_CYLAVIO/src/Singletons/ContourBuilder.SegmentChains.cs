/*
 * Joins loose contour segments into AutoCAD polylines and optionally smooths them. BuildPolylines
 * first indexes every segment under both of its endpoints. It then grows one chain per unvisited
 * segment, walking forward from its end and backward from its start. A single ContourContext is
 * shared by every chain, so each segment is placed in at most one polyline. SmoothPolyline is a
 * separate step: over several passes it replaces each edge with new points made as weighted sums
 * of the edge's endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal partial class ContourBuilder
    {
        /// <summary>
        /// Returns one polyline per chain, in the order the chains' seed segments appear in the
        /// input list; every polyline gets the given elevation.
        /// </summary>
        public static List<Polyline> BuildPolylines(List<ContSegment> segments, double elevation)
        {
            var context = new ContourContext();
            var result = new List<Polyline>();
            context.Segments = new HashSet<ContSegment>();
            // Maps each endpoint to every segment that touches it. The key comparer is built from
            // a resource-read double, so points it judges equal share one list. Both ends of a
            // segment are registered, so each segment sits in two lists, or twice in one list if
            // its ends compare equal.
            var pointSegments = new Dictionary<Point2d, List<ContSegment>>(Point2dComparerFactory.Invoke(ResourceConstants.ReadDouble(82504)));
            foreach (ContSegment segment in segments)
            {
                if ((pointSegments.ContainsKey(ContourSegmentStart2dReader.Apply(segment)) ? 1 : 0) == ResourceConstants.ReadInt32(82512))
                {
                    pointSegments.Add(ContourSegmentStart2dReader.Apply(segment), new List<ContSegment>());
                }
                if ((pointSegments.ContainsKey(ContourSegmentEnd2dReader.Apply(segment)) ? 1 : 0) == ResourceConstants.ReadInt32(82516)) pointSegments.Add(ContourSegmentEnd2dReader.Apply(segment), new List<ContSegment>());
                pointSegments[ContourSegmentStart2dReader.Apply(segment)].Add(segment);
                pointSegments[ContourSegmentEnd2dReader.Apply(segment)].Add(segment);
            }
            foreach (var segment in segments)
            {
                // A new chain object is made for every segment, but each one is handed the same
                // context. The visited set therefore carries over between chains.
                var chain = new SegmentChain();
                chain.SegmentSet = context;
                // Skips any segment already taken into an earlier chain; that segment was consumed
                // while that chain was being walked.
                if (chain.SegmentSet.Segments.Contains(segment))
                {
                    continue;
                }
                var points = new List<Point2d>();
                var startPoint = ContourSegmentStart2dReader.Apply(segment);
                var endPoint = ContourSegmentEnd2dReader.Apply(segment);
                points.Add(startPoint);
                points.Add(endPoint);
                // The seed is marked visited before walking, so a filter that rejects visited
                // segments cannot pick it again.
                chain.SegmentSet.Segments.Add(segment);
                chain.Point = endPoint;
                while (true)
                {
                    // chain.Point is always an endpoint of a segment that was indexed above, so
                    // the lookup finds a key as long as the dictionary comparer agrees with the
                    // point values used here.
                    var candidates = pointSegments[chain.Point];
                    // The predicate is created once per chain from MatchesForward and then cached
                    // on the chain. Later steps reuse the same delegate.
                    var startFilter = chain.StartFilter;
                    if (startFilter == null)
                    {
                        chain.StartFilter = startFilter = chain.MatchesForward;
                    }
                    // Takes the first candidate at the current point that the forward predicate
                    // accepts. If none is accepted, this direction is finished.
                    var next = candidates.FirstOrDefault(startFilter);
                    if (next == null)
                    {
                        break;
                    }
                    chain.SegmentSet.Segments.Add(next);
                    // Moves to the far end of the chosen segment. If its start matches the current
                    // point, the walk continues from its end; otherwise it continues from its
                    // start.
                    var nextPoint = Point2dEqualityTester.Invoke(Point2dComparerFactory.Invoke(ResourceConstants.ReadDouble(82520)), ContourSegmentStart2dReader.Apply(next), chain.Point) ? ContourSegmentEnd2dReader.Apply(next) : ContourSegmentStart2dReader.Apply(next);
                    points.Add(nextPoint);
                    chain.Point = nextPoint;
                }
                // Restarts from the seed's start point, so the chain can also grow in the other
                // direction.
                chain.Point = startPoint;
                while (true)
                {
                    var candidates = pointSegments[chain.Point];
                    var endFilter = chain.EndFilter;
                    if (endFilter == null)
                    {
                        chain.EndFilter = endFilter = chain.MatchesBackward;
                    }
                    var previous = candidates.FirstOrDefault(endFilter);
                    if (previous == null)
                    {
                        break;
                    }
                    chain.SegmentSet.Segments.Add(previous);
                    var previousPoint = Point2dEqualityTester.Invoke(Point2dComparerFactory.Invoke(ResourceConstants.ReadDouble(82532)), ContourSegmentStart2dReader.Apply(previous), chain.Point) ? ContourSegmentEnd2dReader.Apply(previous) : ContourSegmentStart2dReader.Apply(previous);
                    // Points found on the backward walk are inserted at a resource-given index
                    // rather than appended. This keeps them apart from the forward points, which
                    // were added to the end.
                    points.Insert(ResourceConstants.ReadInt32(82540), previousPoint);
                    chain.Point = previousPoint;
                }
                var polyline = new Polyline();
                // Vertex index and point index advance together, with bulge and widths taken from
                // resource constants.
                for (int i = ResourceConstants.ReadInt32(82548); i < points.Count; i += ResourceConstants.ReadInt32(82576))
                    polyline.AddVertexAt(i, points[i], ResourceConstants.ReadDouble(82552), ResourceConstants.ReadDouble(82560), ResourceConstants.ReadDouble(82568));
                var firstPoint = points.First();
                // When the first and last points coincide within the two-part Tolerance, the
                // Closed flag is set from a resource constant. The repeated end point stays in the
                // vertex list.
                if (firstPoint.IsEqualTo(points.Last(), new Tolerance(ResourceConstants.ReadDouble(82580), ResourceConstants.ReadDouble(82588)))) polyline.Closed = ResourceConstants.ReadInt32(82596) != 0;
                polyline.Elevation = elevation;
                result.Add(polyline);
            }
            return result;
        }
        /// <summary>
        /// The caller always receives a new Polyline and never the input: either a clone or a
        /// freshly built result.
        /// </summary>
        public static Polyline SmoothPolyline(Polyline polyline, int verticesPerSide = 2, bool addOuterVertices = true, bool includeArcs = true)
        {
            // Decides whether to skip smoothing. When includeArcs is set and verticesPerSide
            // passes its threshold, the vertex count decides; otherwise a resource flag decides.
            if (!(includeArcs && verticesPerSide > ResourceConstants.ReadInt32(82600)) ? ResourceConstants.ReadInt32(82608) != 0 : polyline.NumberOfVertices < ResourceConstants.ReadInt32(82604))
            {
                return polyline.Clone() as Polyline;
            }
            var list = new List<Point2d>();
            for (int i = ResourceConstants.ReadInt32(82612); i < polyline.NumberOfVertices; i += ResourceConstants.ReadInt32(82616))
                list.Add(polyline.GetPoint2dAt(i));
            var closed = polyline.Closed;
            // Runs verticesPerSide passes, and each pass works on the output of the one before.
            // The point count therefore grows with every pass.
            for (int j = ResourceConstants.ReadInt32(82620); j < verticesPerSide; j += ResourceConstants.ReadInt32(82800))
            {
                var list2 = new List<Point2d>();
                var num = list.Count;
                // Visits pairs of consecutive points, current and following; the wrap-around edge
                // is handled separately below.
                for (int k = ResourceConstants.ReadInt32(82624); k < num - ResourceConstants.ReadInt32(82712); k += ResourceConstants.ReadInt32(82708))
                {
                    var current = list[k];
                    var following = list[k + ResourceConstants.ReadInt32(82628)];
                    // Both new points are blends of the edge's two endpoints, each using its own
                    // resource-read weights for X and Y.
                    var nearPoint = new Point2d(ResourceConstants.ReadDouble(82632) * current.X + ResourceConstants.ReadDouble(82640) * following.X, ResourceConstants.ReadDouble(82648) * current.Y + ResourceConstants.ReadDouble(82656) * following.Y);
                    var farPoint = new Point2d(ResourceConstants.ReadDouble(82664) * current.X + ResourceConstants.ReadDouble(82672) * following.X, ResourceConstants.ReadDouble(82680) * current.Y + ResourceConstants.ReadDouble(82688) * following.Y);
                    // Chooses whether the original vertex is kept in front of its two new points.
                    // At the resource-given index with addOuterVertices set, this depends on
                    // whether the polyline is closed; in every other case a constant flag decides.
                    if (!(k == ResourceConstants.ReadInt32(82696) & addOuterVertices) ? ResourceConstants.ReadInt32(82704) != 0 : (closed ? 1 : 0) == ResourceConstants.ReadInt32(82700))
                        list2.Add(current);
                    list2.Add(nearPoint);
                    list2.Add(farPoint);
                }
                // For the same mix of addOuterVertices and closedness, the original end vertex may
                // be appended to the result.
                if (!addOuterVertices ? ResourceConstants.ReadInt32(82720) != 0 : (closed ? 1 : 0) == ResourceConstants.ReadInt32(82716))
                {
                    list2.Add(list[list.Count - ResourceConstants.ReadInt32(82724)]);
                }
                // A closed polyline also cuts the edge that joins its last point back to its
                // first, so that corner is smoothed too.
                if (closed)
                {
                    var lastPoint = list[list.Count - ResourceConstants.ReadInt32(82728)];
                    var firstPoint = list[ResourceConstants.ReadInt32(82732)];
                    var nearPoint = new Point2d(ResourceConstants.ReadDouble(82736) * lastPoint.X + ResourceConstants.ReadDouble(82744) * firstPoint.X, ResourceConstants.ReadDouble(82752) * lastPoint.Y + ResourceConstants.ReadDouble(82760) * firstPoint.Y);
                    var farPoint = new Point2d(ResourceConstants.ReadDouble(82768) * lastPoint.X + ResourceConstants.ReadDouble(82776) * firstPoint.X, ResourceConstants.ReadDouble(82784) * lastPoint.Y + ResourceConstants.ReadDouble(82792) * firstPoint.Y);
                    list2.Add(nearPoint);
                    list2.Add(farPoint);
                }
                list = list2;
            }
            // Rebuilds the polyline from the final points, then copies the source's elevation and
            // closed state.
            var result2 = new Polyline();
            for (int l = ResourceConstants.ReadInt32(82804); l < list.Count; l += ResourceConstants.ReadInt32(82832))
                result2.AddVertexAt(l, list[l], ResourceConstants.ReadDouble(82808), ResourceConstants.ReadDouble(82816), ResourceConstants.ReadDouble(82824));
            result2.Elevation = polyline.Elevation;
            result2.Closed = polyline.Closed;
            return result2;
        }
        /// <summary>
        /// Holds two points as an unordered pair, storing them in one of two orders based on
        /// comparisons of X and then Y. The hash XORs both points, so it does not depend on which
        /// point was given first.
        /// </summary>
        public struct PointPair
        {
            public Point2d Lower;
            public Point2d Upper;
            public PointPair(Point2d first, Point2d second)
            {
                if (first.X < second.X ? ResourceConstants.ReadInt32(233312) != 0 : first.X != second.X ? ResourceConstants.ReadInt32(233308) != 0 : (!(first.Y <= second.Y) ? 1 : 0) == ResourceConstants.ReadInt32(233304))
                {
                    this.Lower = first;
                    this.Upper = second;
                }
                else
                {
                    this.Lower = second;
                    this.Upper = first;
                }
            }
            public override int GetHashCode()
            {
                return (this.Lower.GetHashCode() ^ this.Upper.GetHashCode());
            }
        }
        /// <summary>
        /// Offers a shared instance and static delegate slots for reading coordinates from a
        /// Point3d. GetElevation returns Z, the same value as GetZ.
        /// </summary>
        [Serializable]
        internal sealed class CoordinateSelectors
        {
            public static readonly CoordinateSelectors Instance = new CoordinateSelectors();

            public static Func<Point3d, double> XCache;
            public static Func<Point3d, double> YCache;
            public static Func<Point3d, double> ZCache;
            public static Func<Point3d, double> ElevationCache;

            public CoordinateSelectors() {}
            internal double GetX(Point3d point)
            {
                return point.X;
            }
            internal double GetY(Point3d point)
            {
                return point.Y;
            }
            internal double GetZ(Point3d point)
            {
                return point.Z;
            }
            internal double GetElevation(Point3d point)
            {
                return point.Z;
            }
        }
    }
}
