// Tests of the parcel cut of PolylineCutter: the line parallel to a cut line that takes a given
// area off a lot on the side of a point.
using System.Collections.Generic;
using CYLAVIO.Models.Cadaster;
using Singletons;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Singletons
{
    public class PolylineCutterTests
    {
        [Fact]
        public void CutLineTakesTheAreaOnThePointsSide()
        {
            var lot = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) });
            var cut = new CutLine(new Point3d(5, 0, 0), new Point3d(5, 10, 0));

            CutLine left = PolylineCutter.CalculateCuttinPolyline(lot, cut, 30, new Point3d(0, 0, 0), 0.001);
            Assert.Equal(3, left.StartPoint.X, 2);
            Assert.Equal(3, left.EndPoint.X, 2);
            Assert.Equal(10, left.Length, 6);

            // From the other side the same area leaves the line at 7.
            CutLine right = PolylineCutter.CalculateCuttinPolyline(lot, cut, 30, new Point3d(10, 5, 0), 0.001);
            Assert.Equal(7, right.StartPoint.X, 2);
        }
    }
}
