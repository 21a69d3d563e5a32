// Tests of the rules the TIN manager's operations rest on outside WPF.
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Helpers;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Views
{
    public class TinManagerRulesTests
    {
        static Point3d P(double x, double y) => new Point3d(x, y, 0);

        [Fact]
        public void BoundaryRunsThroughTheEdgesOnlyOneTriangleUses()
        {
            // A square of two triangles: the shared diagonal is not on the outline.
            var square = new List<Point3d[]> { new[] { P(0, 0), P(1, 0), P(1, 1) }, new[] { P(0, 0), P(1, 1), P(0, 1) } };
            List<Point3d> ring = TinBoundaryDetection.GetBoundary(square);
            Assert.Equal(5, ring.Count);
            Assert.Equal(ring.First(), ring.Last());
            Assert.Equal(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1) }.OrderBy(p => p.X).ThenBy(p => p.Y), ring.Skip(1).OrderBy(p => p.X).ThenBy(p => p.Y));

            // A fan round an inner vertex: the inner vertex is never on the outline.
            var c = P(0.5, 0.5);
            var fan = new List<Point3d[]> { new[] { P(0, 0), P(1, 0), c }, new[] { P(1, 0), P(1, 1), c }, new[] { P(1, 1), P(0, 1), c }, new[] { P(0, 1), P(0, 0), c } };
            ring = TinBoundaryDetection.GetBoundary(fan);
            Assert.Equal(5, ring.Count);
            Assert.DoesNotContain(c, ring);
        }
    }
}
