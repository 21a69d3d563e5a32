// Tests of the TIN face model: point-in-face and interpolation on the plane.
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class TriFaceTests
    {
        [Fact]
        public void FaceMeasuresAndInterpolatesOnItsPlane()
        {
            var face = new TriFace(new Point3d(0, 0, 0), new Point3d(4, 0, 40), new Point3d(0, 4, 80));
            Assert.True(face.Contains2D(new Point2d(1, 1)));
            Assert.False(face.Contains2D(new Point2d(3, 3)));
            // z = 10x + 20y on this plane
            Assert.Equal(30, face.InterpolateZ(1, 1), 9);
            Assert.Equal(50, face.InterpolateZ(new NetTopologySuite.Geometries.Coordinate(1, 2)), 9);
            // a face flat in plan gives its first corner's height
            var flat = new TriFace(new Point3d(0, 0, 7), new Point3d(1, 1, 8), new Point3d(2, 2, 9));
            Assert.Equal(7, flat.InterpolateZ(1, 1));
            Assert.False(flat.Contains2D(new Point2d(1, 1)));
        }

        [Fact]
        public void SectionLineFromItsRecordTakesChainageAndLeftOffsetFromTheirSlots()
        {
            // A record of app, chainage, left offset and group: the centre lies at the left
            // offset from the start, whatever the chainage.
            var rb = new ResultBuffer(new TypedValue(1001, "XLN"), new TypedValue(1000, "120"), new TypedValue(1000, "4"), new TypedValue(1000, "Axis"));
            var line = new XSECLINE(new Point3d(0, 0, 0), new Point3d(10, 0, 0), rb);
            Assert.Equal((120.0, 4.0, 6.0, "Axis"), (line.chainage, line.leftOff, line.rightOff, line.groupName));
            Assert.Equal(new Point3d(4, 0, 0), line.center);
        }
    }
}
