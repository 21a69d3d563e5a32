// Stand-in for the CAD host's API (Teigha.DatabaseServices): the area arithmetic of regions
// (union, intersection, difference), handed on to NetTopologySuite. Arcs are followed by short
// chords (128 a full turn), so a result is bounded by lines; the result's outer loops run
// counter-clockwise about the region's normal, its holes clockwise.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Nts = NetTopologySuite.Geometries;

namespace Teigha.DatabaseServices
{
    internal static class RegionShapes
    {
        private static readonly Nts.GeometryFactory Factory = new Nts.GeometryFactory();

        public static List<Seg> Combine(List<Seg> a, List<Seg> b, Vector3d normal, BooleanOperationType operation)
        {
            var u = Seg.AxisX(normal);
            var v = normal.GetNormal().CrossProduct(u);
            var first = a.Count > 0 ? a[0].A : b.Count > 0 ? b[0].A : Point3d.Origin;
            double elevation = first.GetAsVector().DotProduct(normal.GetNormal());
            Nts.Geometry result;
            try
            {
                var ga = Shape(a, u, v);
                var gb = Shape(b, u, v);
                result = operation == BooleanOperationType.BoolUnite ? ga.Union(gb)
                    : operation == BooleanOperationType.BoolIntersect ? ga.Intersection(gb)
                    : ga.Difference(gb);
            }
            catch (Nts.TopologyException)
            {
                // Loops that cross themselves bound no area the operation can take.
                throw Err.Status(Teigha.Runtime.ErrorStatus.InvalidInput);
            }
            var plane = normal.GetNormal() * elevation;
            Point3d At(Nts.Coordinate c) => Point3d.Origin + plane + u * c.X + v * c.Y;
            var segs = new List<Seg>();
            for (int i = 0; i < result.NumGeometries; i++)
            {
                if (!(result.GetGeometryN(i) is Nts.Polygon p) || p.IsEmpty) continue;
                AddRing(segs, p.ExteriorRing, true, At);
                foreach (var hole in p.InteriorRings) AddRing(segs, hole, false, At);
            }
            return segs;
        }

        private static void AddRing(List<Seg> segs, Nts.LineString ring, bool counterClockwise, Func<Nts.Coordinate, Point3d> at)
        {
            var c = ring.Coordinates;
            if (NetTopologySuite.Algorithm.Orientation.IsCCW(c) != counterClockwise) c = Enumerable.Reverse(c).ToArray();
            for (int i = 0; i + 1 < c.Length; i++) segs.Add(Seg.Line(at(c[i]), at(c[i + 1])));
        }

        /// <summary>The area inside the boundary's loops in plane coordinates: a point inside an odd
        /// number of loops is in.</summary>
        private static Nts.Geometry Shape(List<Seg> boundary, Vector3d u, Vector3d v)
        {
            Nts.Geometry shape = Factory.CreatePolygon();
            var ring = new List<Nts.Coordinate>();
            Point3d start = default;
            foreach (var s in boundary)
            {
                if (ring.Count == 0) start = s.A;
                int n = s.IsArc ? Math.Max(1, (int)Math.Ceiling(Math.Abs(s.Sweep) / (Math.PI / 64))) : 1;
                for (int k = ring.Count == 0 ? 0 : 1; k <= n; k++)
                {
                    var p = s.At((double)k / n) - Point3d.Origin;
                    ring.Add(new Nts.Coordinate(p.DotProduct(u), p.DotProduct(v)));
                }
                if (s.B.DistanceTo(start) > 1e-9 * (1 + Math.Abs(start.X) + Math.Abs(start.Y))) continue;
                ring[ring.Count - 1] = ring[0].Copy();
                if (ring.Count >= 4) shape = shape.SymmetricDifference(Factory.CreatePolygon(ring.ToArray()));
                ring.Clear();
            }
            return shape;
        }
    }
}
