// Tests of the 3D polyline offset rule behind OFFPL3_SP (the command itself stops at EntryPoint's
// WPF fields under Mono): the offset is taken in plan, corners are the meeting points of the
// offset segments, and every vertex keeps the height of its source vertex.
using System.Collections.Generic;
using CYLAVIO.Helpers;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Singletons
{
    public class PolylineOffsetRuleTests
    {
        [Fact]
        public void OffsetKeepsPlanDistanceAndVertexHeights()
        {
            var points = new List<Point3d> { new Point3d(0, 0, 5), new Point3d(10, 0, 7), new Point3d(10, 10, 9) };
            List<Point3d> offset = Poly3dOffsetHelper.GetOffsetOf3dPolyline(points, 1);

            Assert.Equal(3, offset.Count);
            // One side or the other of the path, one unit away in plan from both legs.
            double side = offset[0].Y;
            Assert.Equal(1, System.Math.Abs(side), 6);
            Assert.Equal(0, offset[0].X, 6);
            Assert.Equal(10 - side, offset[1].X, 6);
            Assert.Equal(side, offset[1].Y, 6);
            Assert.Equal(10 - side, offset[2].X, 6);
            Assert.Equal(10, offset[2].Y, 6);
            Assert.Equal(new[] { 5.0, 7.0, 9.0 }, new[] { offset[0].Z, offset[1].Z, offset[2].Z });
        }
    }
}
