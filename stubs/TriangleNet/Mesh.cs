// Stand-in for the outside library Triangle.NET (namespaces TriangleNet, TriangleNet.Meshing,
// TriangleNet.Topology), which NuGet doesn't serve here: the mesh, its triangles and the options
// the project passes. The triangulation is handed on to NetTopologySuite's DelaunayTriangulationBuilder;
// segments are noded with NetTopologySuite (crossing break lines meet at a vertex), and a segment
// that the Delaunay triangulation doesn't follow is split at its middle until it does (conforming
// Delaunay), so segments are always kept and no point is added where none is needed. A point added
// on a segment takes its Z (and attributes) along that segment. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;
using NetTopologySuite.Triangulate;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;
using Vertex = TriangleNet.Geometry.Vertex;
using Triangle = TriangleNet.Topology.Triangle;
using Polygon = TriangleNet.Geometry.Polygon;
using Segment = TriangleNet.Geometry.Segment;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace TriangleNet.Meshing
{
    public interface IMesh
    {
        ICollection<Vertex> Vertices { get; }
        ICollection<Triangle> Triangles { get; }
        IEnumerable<Edge> Edges { get; }
    }

    public class ConstraintOptions
    {
        /// <summary>False: the triangles outside the segments (reached from the hull without crossing one) are left out.</summary>
        public bool Convex { get; set; }
        public bool ConformingDelaunay { get; set; }
        public int SegmentSplitting { get; set; }
    }

    /// <summary>
    /// Refinement goals. A triangle misses a goal when its area is above MaximumArea (if above 0)
    /// or its smallest angle, in degrees, is below MinimumAngle (if above 0). SteinerPoints caps
    /// the points refinement may add (below 0: no cap).
    /// </summary>
    public class QualityOptions
    {
        public double MinimumAngle { get; set; }
        public double MaximumArea { get; set; }
        public int SteinerPoints { get; set; } = -1;
        public bool ConformingDelaunay { get; set; }
    }
}

namespace TriangleNet.Topology
{
    public class Triangle
    {
        internal readonly Vertex[] Corners;

        internal Triangle(int id, Vertex a, Vertex b, Vertex c)
        {
            ID = id;
            Corners = new[] { a, b, c };
        }

        public int ID { get; }

        /// <summary>Corners in counter-clockwise order.</summary>
        public Vertex GetVertex(int index)
        {
            return Corners[index];
        }

        /// <summary>The side opposite corner index.</summary>
        public ISegment GetSegment(int index)
        {
            return new Segment(Corners[(index + 1) % 3], Corners[(index + 2) % 3]);
        }
    }
}

namespace TriangleNet
{
    public class Mesh : IMesh
    {
        internal Mesh(List<Vertex> vertices, List<Triangle> triangles, List<Edge> edges,
            List<ISegment> inputSegments, List<Vertex> inputHoles, ConstraintOptions options)
        {
            Vertices = vertices;
            Triangles = triangles;
            Edges = edges;
            InputSegments = inputSegments;
            InputHoles = inputHoles;
            Options = options;
        }

        /// <summary>The vertices of the triangles; each one's ID is its position here.</summary>
        public ICollection<Vertex> Vertices { get; }
        public ICollection<Triangle> Triangles { get; }
        /// <summary>Each side of the triangles once, by the IDs of its end vertices.</summary>
        public IEnumerable<Edge> Edges { get; }

        internal List<ISegment> InputSegments { get; }
        internal List<Vertex> InputHoles { get; }
        internal ConstraintOptions Options { get; }
    }

    internal static class Triangulator
    {
        private static readonly GeometryFactory Factory = new GeometryFactory();
        private const int MaxRefineRounds = 10;

        /// <summary>
        /// Triangulates the polygon's points and segments (a point repeated at the same X and Y is
        /// taken once, the first one kept), leaves out holes and, unless Convex, the outside of the
        /// segments, refines to the quality goals, and keeps only the triangles whose centre lies
        /// inside clip, if given.
        /// </summary>
        public static Mesh Triangulate(IPolygon polygon, ConstraintOptions options, QualityOptions quality, List<Vertex> clip = null)
        {
            options = options ?? new ConstraintOptions();
            var unique = new Dictionary<(double, double), Vertex>();
            var order = new List<Vertex>();
            void AddVertex(Vertex v)
            {
                if (unique.ContainsKey((v.X, v.Y))) return;
                unique.Add((v.X, v.Y), v);
                order.Add(v);
            }
            foreach (var v in polygon.Points) AddVertex(v);
            var segments = new List<ISegment>();
            foreach (var s in polygon.Segments)
            {
                Vertex a = s.GetVertex(0), b = s.GetVertex(1);
                AddVertex(a);
                AddVertex(b);
                if (a.X != b.X || a.Y != b.Y) segments.Add(s);
            }
            if (order.Count < 3)
                throw new ArgumentException("A triangulation needs at least three distinct vertices.");
            var holes = (polygon as Polygon)?.Holes ?? new List<Vertex>();

            var segmentIndex = new STRtree<ISegment>();
            foreach (var s in segments)
                segmentIndex.Insert(new Envelope(Coord(s.GetVertex(0)), Coord(s.GetVertex(1))), s);
            var extent = new Envelope();
            foreach (var v in order) extent.ExpandToInclude(v.X, v.Y);
            double tolerance = 1e-9 * Math.Max(1.0, Math.Max(extent.Width, extent.Height));

            var triangles = Keep(Build(order, segments, unique, segmentIndex, tolerance), segments, holes, options, segmentIndex, tolerance);
            if (quality != null && (quality.MaximumArea > 0 || quality.MinimumAngle > 0))
            {
                int budget = quality.SteinerPoints < 0 ? int.MaxValue : quality.SteinerPoints;
                for (int round = 0; round < MaxRefineRounds && budget > 0; round++)
                {
                    var added = new List<Vertex>();
                    foreach (var t in triangles)
                    {
                        if (added.Count == budget) break;
                        if (!MissesGoal(t, quality)) continue;
                        var c = new Vertex((t[0].X + t[1].X + t[2].X) / 3, (t[0].Y + t[1].Y + t[2].Y) / 3);
                        Mix(c, t, new[] { 1.0 / 3, 1.0 / 3, 1.0 / 3 });
                        if (unique.ContainsKey((c.X, c.Y))) continue;
                        unique.Add((c.X, c.Y), c);
                        order.Add(c);
                        added.Add(c);
                    }
                    if (added.Count == 0) break;
                    budget -= added.Count;
                    triangles = Keep(Build(order, segments, unique, segmentIndex, tolerance), segments, holes, options, segmentIndex, tolerance);
                }
            }
            if (clip != null)
            {
                var ring = Ring(clip);
                triangles = triangles.Where(t => PointLocation.IsInRing(
                    new Coordinate((t[0].X + t[1].X + t[2].X) / 3, (t[0].Y + t[1].Y + t[2].Y) / 3), ring)).ToList();
            }
            return MakeMesh(triangles, segments, holes, options);
        }

        /// <summary>A point inside the ring of points (the ring need not repeat its first point).</summary>
        public static Vertex InteriorPoint(List<Vertex> points)
        {
            var c = Factory.CreatePolygon(Ring(points)).InteriorPoint.Coordinate;
            return new Vertex(c.X, c.Y);
        }

        private static Coordinate Coord(Vertex v)
        {
            return new Coordinate(v.X, v.Y);
        }

        private static Coordinate[] Ring(List<Vertex> points)
        {
            var coords = new CoordinateList(points.Select(Coord).ToArray(), false);
            coords.CloseRing();
            return coords.ToCoordinateArray();
        }

        /// <summary>
        /// The Delaunay triangulation of the vertices in which every segment is a chain of edges.
        /// The segments are noded first (crossing segments meet at a new vertex); a piece that no
        /// chain of edges follows is split at its middle and the points are triangulated again,
        /// until every piece is followed. Points added go into vertices.
        /// </summary>
        private static List<Vertex[]> Build(List<Vertex> vertices, List<ISegment> segments,
            Dictionary<(double, double), Vertex> unique, STRtree<ISegment> segmentIndex, double tolerance)
        {
            var pieces = new List<(Vertex, Vertex)>();
            if (segments.Count > 0)
            {
                var noded = Factory.CreateMultiLineString(segments
                    .Select(s => Factory.CreateLineString(new[] { Coord(s.GetVertex(0)), Coord(s.GetVertex(1)) })).ToArray()).Union();
                for (int i = 0; i < noded.NumGeometries; i++)
                {
                    var c = noded.GetGeometryN(i).Coordinates;
                    for (int k = 1; k < c.Length; k++)
                        pieces.Add((Find(c[k - 1], unique, vertices, segmentIndex, tolerance), Find(c[k], unique, vertices, segmentIndex, tolerance)));
                }
            }

            const int MaxSplitRounds = 40;
            for (int round = 0; ; round++)
            {
                var triangles = Delaunay(vertices, unique);
                var edges = new STRtree<(Vertex, Vertex)>();
                foreach (var t in triangles)
                    for (int k = 0; k < 3; k++)
                        if (t[k].X < t[(k + 1) % 3].X || (t[k].X == t[(k + 1) % 3].X && t[k].Y < t[(k + 1) % 3].Y))
                            edges.Insert(new Envelope(Coord(t[k]), Coord(t[(k + 1) % 3])), (t[k], t[(k + 1) % 3]));
                var next = new List<(Vertex, Vertex)>();
                bool split = false;
                foreach (var (a, b) in pieces)
                {
                    if (round == MaxSplitRounds || !Crossed(a, b, edges))
                    {
                        next.Add((a, b));
                        continue;
                    }
                    var middle = ((a.X + b.X) / 2, (a.Y + b.Y) / 2);
                    if (!unique.TryGetValue(middle, out var m))
                    {
                        m = new Vertex(middle.Item1, middle.Item2);
                        Mix(m, new[] { a, b }, new[] { 0.5, 0.5 });
                        unique.Add(middle, m);
                        vertices.Add(m);
                    }
                    next.Add((a, m));
                    next.Add((m, b));
                    split = true;
                }
                if (!split) return triangles;
                pieces = next;
            }
        }

        /// <summary>Whether a triangle side crosses the inside of the piece a-b (then no chain of sides follows it).</summary>
        private static bool Crossed(Vertex a, Vertex b, STRtree<(Vertex, Vertex)> edges)
        {
            Coordinate ca = Coord(a), cb = Coord(b);
            foreach (var (p, q) in edges.Query(new Envelope(ca, cb)))
            {
                Coordinate cp = Coord(p), cq = Coord(q);
                if ((int)Orientation.Index(ca, cb, cp) * (int)Orientation.Index(ca, cb, cq) < 0 &&
                    (int)Orientation.Index(cp, cq, ca) * (int)Orientation.Index(cp, cq, cb) < 0)
                    return true;
            }
            return false;
        }

        private static List<Vertex[]> Delaunay(List<Vertex> vertices, Dictionary<(double, double), Vertex> unique)
        {
            var builder = new DelaunayTriangulationBuilder();
            builder.SetSites(Factory.CreateMultiPointFromCoords(vertices.Select(Coord).ToArray()));
            var result = builder.GetTriangles(Factory);
            var triangles = new List<Vertex[]>();
            for (int i = 0; i < result.NumGeometries; i++)
            {
                var c = result.GetGeometryN(i).Coordinates;
                var t = new[] { unique[(c[0].X, c[0].Y)], unique[(c[1].X, c[1].Y)], unique[(c[2].X, c[2].Y)] };
                double cross = (t[1].X - t[0].X) * (t[2].Y - t[0].Y) - (t[1].Y - t[0].Y) * (t[2].X - t[0].X);
                if (cross == 0) continue;
                if (cross < 0) (t[1], t[2]) = (t[2], t[1]);
                triangles.Add(t);
            }
            return triangles;
        }

        /// <summary>The vertex at the coordinate, or a new one (added to vertices) on the nearest segment, with Z along it.</summary>
        private static Vertex Find(Coordinate c, Dictionary<(double, double), Vertex> unique, List<Vertex> vertices, STRtree<ISegment> segmentIndex, double tolerance)
        {
            if (unique.TryGetValue((c.X, c.Y), out var found)) return found;
            var env = new Envelope(c);
            env.ExpandBy(tolerance * 1000);
            ISegment best = null;
            double bestDistance = double.MaxValue;
            foreach (var s in segmentIndex.Query(env))
            {
                double d = DistanceComputer.PointToSegment(c, Coord(s.GetVertex(0)), Coord(s.GetVertex(1)));
                if (d < bestDistance) { bestDistance = d; best = s; }
            }
            var v = new Vertex(c.X, c.Y);
            if (best != null)
            {
                Vertex a = best.GetVertex(0), b = best.GetVertex(1);
                double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                double along = Math.Min(1, Math.Sqrt((c.X - a.X) * (c.X - a.X) + (c.Y - a.Y) * (c.Y - a.Y)) / length);
                Mix(v, new[] { a, b }, new[] { 1 - along, along });
            }
            unique.Add((c.X, c.Y), v);
            vertices.Add(v);
            return v;
        }

        /// <summary>Gives v the weighted mean of the Z and attributes of the given vertices.</summary>
        private static void Mix(Vertex v, Vertex[] from, double[] weights)
        {
            int count = from.Min(f => f.Attributes?.Length ?? 0);
            v.Z = 0;
            v.Attributes = new double[Math.Max(1, count)];
            for (int i = 0; i < from.Length; i++)
            {
                v.Z += weights[i] * from[i].Z;
                for (int k = 0; k < count; k++)
                    v.Attributes[k] += weights[i] * from[i].Attributes[k];
            }
        }

        /// <summary>Removes the triangles in holes and, unless Convex, those outside the segments.</summary>
        private static List<Vertex[]> Keep(List<Vertex[]> triangles, List<ISegment> segments, List<Vertex> holes,
            ConstraintOptions options, STRtree<ISegment> segmentIndex, double tolerance)
        {
            bool carveOutside = !options.Convex && segments.Count > 0;
            if (!carveOutside && holes.Count == 0) return triangles;

            var sides = new Dictionary<(Vertex, Vertex), List<int>>(new SideComparer());
            for (int i = 0; i < triangles.Count; i++)
                for (int k = 0; k < 3; k++)
                {
                    var key = (triangles[i][k], triangles[i][(k + 1) % 3]);
                    if (!sides.TryGetValue(key, out var list)) sides.Add(key, list = new List<int>());
                    list.Add(i);
                }

            bool OnSegment(Vertex a, Vertex b)
            {
                var env = new Envelope(Coord(a), Coord(b));
                env.ExpandBy(tolerance);
                return segmentIndex.Query(env).Any(s =>
                    DistanceComputer.PointToSegment(Coord(a), Coord(s.GetVertex(0)), Coord(s.GetVertex(1))) <= tolerance &&
                    DistanceComputer.PointToSegment(Coord(b), Coord(s.GetVertex(0)), Coord(s.GetVertex(1))) <= tolerance);
            }

            var removed = new bool[triangles.Count];
            var queue = new Queue<int>();
            void Seed(int i)
            {
                if (removed[i]) return;
                removed[i] = true;
                queue.Enqueue(i);
            }
            if (carveOutside)
                foreach (var side in sides)
                    if (side.Value.Count == 1 && !OnSegment(side.Key.Item1, side.Key.Item2))
                        Seed(side.Value[0]);
            foreach (var h in holes)
                for (int i = 0; i < triangles.Count; i++)
                    if (Contains(triangles[i], h)) Seed(i);
            while (queue.Count > 0)
            {
                var t = triangles[queue.Dequeue()];
                for (int k = 0; k < 3; k++)
                {
                    Vertex a = t[k], b = t[(k + 1) % 3];
                    if (OnSegment(a, b)) continue;
                    foreach (int n in sides[(a, b)]) Seed(n);
                }
            }
            return triangles.Where((t, i) => !removed[i]).ToList();
        }

        private static bool Contains(Vertex[] t, Vertex p)
        {
            for (int k = 0; k < 3; k++)
            {
                Vertex a = t[k], b = t[(k + 1) % 3];
                if ((b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X) < 0) return false;
            }
            return true;
        }

        private static bool MissesGoal(Vertex[] t, QualityOptions quality)
        {
            double area = Math.Abs((t[1].X - t[0].X) * (t[2].Y - t[0].Y) - (t[1].Y - t[0].Y) * (t[2].X - t[0].X)) / 2;
            if (quality.MaximumArea > 0 && area > quality.MaximumArea) return true;
            if (quality.MinimumAngle <= 0) return false;
            double smallest = 180;
            for (int k = 0; k < 3; k++)
            {
                Vertex a = t[k], b = t[(k + 1) % 3], c = t[(k + 2) % 3];
                smallest = Math.Min(smallest, AngleUtility.AngleBetween(Coord(b), Coord(a), Coord(c)) * 180 / Math.PI);
            }
            return smallest < quality.MinimumAngle;
        }

        private static Mesh MakeMesh(List<Vertex[]> corners, List<ISegment> segments, List<Vertex> holes, ConstraintOptions options)
        {
            var vertices = new List<Vertex>();
            var seen = new HashSet<Vertex>();
            var triangles = new List<Triangle>();
            var edges = new List<Edge>();
            var sides = new HashSet<(Vertex, Vertex)>(new SideComparer());
            foreach (var t in corners)
                foreach (var v in t)
                    if (seen.Add(v))
                    {
                        v.ID = vertices.Count;
                        vertices.Add(v);
                    }
            foreach (var t in corners)
            {
                triangles.Add(new Triangle(triangles.Count, t[0], t[1], t[2]));
                for (int k = 0; k < 3; k++)
                    if (sides.Add((t[k], t[(k + 1) % 3])))
                        edges.Add(new Edge(t[k].ID, t[(k + 1) % 3].ID));
            }
            return new Mesh(vertices, triangles, edges, segments, holes, options);
        }

        /// <summary>A side is the same whichever way round its ends are given.</summary>
        private sealed class SideComparer : IEqualityComparer<(Vertex, Vertex)>
        {
            public bool Equals((Vertex, Vertex) x, (Vertex, Vertex) y)
            {
                return (x.Item1 == y.Item1 && x.Item2 == y.Item2) || (x.Item1 == y.Item2 && x.Item2 == y.Item1);
            }

            public int GetHashCode((Vertex, Vertex) side)
            {
                return side.Item1.GetHashCode() ^ side.Item2.GetHashCode();
            }
        }
    }
}
