using System;
using System.Linq;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Xunit;

namespace CYLAVIO.Tests.Libs
{
    // The TriangleNet stand-in: meshes come from a real triangulation of the input.
    public class TriangulationTests
    {
        private static Vertex V(double x, double y, double z)
        {
            var v = new Vertex(x, y, z);
            v.Attributes[0] = z;
            return v;
        }

        private static double Area(IMesh mesh)
        {
            return mesh.Triangles.Sum(t =>
            {
                Vertex a = t.GetVertex(0), b = t.GetVertex(1), c = t.GetVertex(2);
                return ((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) / 2;
            });
        }

        [Fact]
        public void DelaunayOfPointsCoversTheHull()
        {
            // A unit square with its centre: four triangles around the centre, area 1, all
            // counter-clockwise; a repeated point is taken once; IDs are positions in Vertices.
            var polygon = new Polygon();
            foreach (var v in new[] { V(0, 0, 1), V(1, 0, 2), V(1, 1, 3), V(0, 1, 4), V(0.5, 0.5, 5), V(0.5, 0.5, 9) })
                polygon.Add(v);
            var mesh = polygon.Triangulate(new ConstraintOptions { Convex = true });

            Assert.Equal(5, mesh.Vertices.Count);
            Assert.Equal(4, mesh.Triangles.Count);
            Assert.Equal(8, mesh.Edges.Count());
            Assert.Equal(1.0, Area(mesh), 9);
            Assert.Equal(5.0, mesh.Vertices.Single(v => v.X == 0.5).Z);
            Assert.All(mesh.Vertices, v => Assert.Same(v, mesh.Vertices.ElementAt(v.ID)));
            Assert.Throws<ArgumentException>(() => new Polygon().Triangulate());
        }

        [Fact]
        public void SegmentsAreKeptAndBoundTheMesh()
        {
            // An L-shaped outline given as a contour: with Convex off, the notch is left out
            // (area 3, not the hull's 3.5); a diagonal constraint across the square appears as an
            // edge chain, and points added on it take Z (and attributes) along it.
            var outline = new Contour(new[] { V(0, 0, 0), V(2, 0, 0), V(2, 1, 0), V(1, 1, 0), V(1, 2, 0), V(0, 2, 0) }, 1, true);
            var polygon = new Polygon();
            polygon.Add(outline);
            var mesh = polygon.Triangulate(new ConstraintOptions { Convex = false });
            Assert.Equal(3.0, Area(mesh), 9);
            Assert.Equal(3.5, Area(polygon.Triangulate(new ConstraintOptions { Convex = true })), 9);

            var square = new Polygon();
            foreach (var v in new[] { V(0, 0, 10), V(4, 0, 0), V(4, 4, 50), V(0, 4, 0), V(0.2, 3.5, 0), V(3.5, 0.2, 0) })
                square.Add(v);
            square.Add(new Segment(V(0, 0, 10), V(4, 4, 50)), true);
            var constrained = square.Triangulate(new ConstraintOptions { Convex = true, ConformingDelaunay = true });
            var onDiagonal = constrained.Vertices.Where(v => Math.Abs(v.X - v.Y) < 1e-9).ToList();
            // No triangle side crosses the diagonal.
            Assert.DoesNotContain(constrained.Edges, e =>
            {
                var a = constrained.Vertices.ElementAt(e.P0);
                var b = constrained.Vertices.ElementAt(e.P1);
                return (a.X - a.Y) * (b.X - b.Y) < -1e-12;
            });
            Assert.Contains(onDiagonal, v => v.X > 0 && v.X < 4);
            Assert.All(onDiagonal.Where(v => v.X > 0 && v.X < 4), v =>
            {
                Assert.Equal(10 + 40 * v.X / 4, v.Z, 6);
                Assert.Equal(v.Z, v.Attributes[0], 6);
            });
            Assert.Equal(16.0, Area(constrained), 9);

            // A second segment crossing the first: both are kept and meet at a new vertex.
            square.Add(new Segment(V(0, 4, 0), V(4, 0, 0)), true);
            var crossed = square.Triangulate(new ConstraintOptions { Convex = true });
            Assert.Contains(crossed.Vertices, v => Math.Abs(v.X - 2) < 1e-9 && Math.Abs(v.Y - 2) < 1e-9);
        }

        [Fact]
        public void HolesAreLeftOutAndQualityGoalsAddPoints()
        {
            var polygon = new Polygon();
            polygon.Add(new Contour(new[] { V(0, 0, 0), V(10, 0, 0), V(10, 10, 0), V(0, 10, 0) }, 1, true));
            polygon.Add(new Contour(new[] { V(4, 4, 0), V(6, 4, 0), V(6, 6, 0), V(4, 6, 0) }, 2, true), true);
            var mesh = polygon.Triangulate(new ConstraintOptions { Convex = true });
            Assert.Equal(96.0, Area(mesh), 9);

            // MaximumArea 10 splits the big triangles; the Steiner cap bounds what is added.
            var square = new Polygon();
            foreach (var v in new[] { V(0, 0, 1), V(10, 0, 1), V(10, 10, 1), V(0, 10, 1) })
                square.Add(v);
            var refined = square.Triangulate(new ConstraintOptions { Convex = true }, new QualityOptions { MaximumArea = 10, SteinerPoints = 1000 });
            Assert.All(refined.Triangles, t => Assert.True(
                Math.Abs((t.GetVertex(1).X - t.GetVertex(0).X) * (t.GetVertex(2).Y - t.GetVertex(0).Y) - (t.GetVertex(1).Y - t.GetVertex(0).Y) * (t.GetVertex(2).X - t.GetVertex(0).X)) / 2 <= 10 + 1e-9));
            Assert.All(refined.Vertices, v => Assert.Equal(1.0, v.Z, 9));
            var capped = square.Triangulate(new ConstraintOptions { Convex = true }, new QualityOptions { MaximumArea = 10, SteinerPoints = 3 });
            Assert.Equal(7, capped.Vertices.Count);
        }
    }
}
