// Tests of the rules the sheet grid and the elevation shading rest on: the point-in-outline test
// and duplicate removal of GEOM, the colour ramp and the legend classes of the raster models.
using System.Collections.Generic;
using CYLAVIO.Models.Raster;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class SheetAndRampTests
    {
        [Fact]
        public void OutlineTestsAndDuplicateRemoval()
        {
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
            pl.AddVertexAt(3, new Point2d(0, 10), 0, 0, 0);
            pl.Closed = true;
            Assert.True(GEOM.isPointInside(new Point3d(5, 5, 0), pl));
            Assert.False(GEOM.isPointInside(new Point3d(15, 5, 0), pl));
            Assert.False(GEOM.isPointInside(new Point3d(5, -1, 0), pl));

            var pts = new Point3dCollection { new Point3d(1, 2, 3), new Point3d(4, 5, 6), new Point3d(1, 2, 3) };
            Point3dCollection unique = GEOM.removeDuplicates(pts);
            Assert.Equal(2, unique.Count);
            Assert.Equal(new Point3d(4, 5, 6), unique[1]);
        }

        [Fact]
        public void RampColoursAndLegendClasses()
        {
            ElevationColor low = ElevationColor.withValues(100, 200, 100);
            ElevationColor mid = ElevationColor.withValues(100, 200, 150);
            ElevationColor above = ElevationColor.withValues(100, 200, 250);
            Assert.Equal((0, 255), (low.R, low.B));
            Assert.Equal((128, 128), (mid.R, mid.B));
            Assert.Equal((255, 0), (above.R, above.B));

            var colors = ElevationLegend.generateColorsClasses(0, 30, 3, new List<int> { 1, 2, 3, 4, 5 });
            Assert.Equal(new List<int> { 1, 3, 5 }, colors);

            var intervals = new List<double> { 10, 20, 30 };
            var face = new Face(new Point3d(0, 0, 12), new Point3d(1, 0, 14), new Point3d(0, 1, 16), true, true, true, true);
            Assert.Equal(1, ElevationLegend.getClass(face, intervals));
            var high = new Face(new Point3d(0, 0, 40), new Point3d(1, 0, 40), new Point3d(0, 1, 40), true, true, true, true);
            Assert.Equal(2, ElevationLegend.getClass(high, intervals));
        }
    }
}
