// Tests of the geodetic models: ellipsoid constants, the UTM forward projection and datum shifts read from WKT.
using CYLAVIO.Models.Geodetic;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class GeodeticTests
    {
        [Fact]
        public void EllipsoidFromInverseFlatteningOrMinorAxis()
        {
            var byF = new Ellipsoid(6378137.0, 298.257223563);
            var byB = new Ellipsoid(6378137.0, 6356752.314245);
            Assert.Equal(6356752.3142, byF.b, 3);
            Assert.Equal(0.0818191908, byF.e, 9);
            Assert.Equal(byF.e, byB.e, 9);
            Assert.Equal(0.00673949674, byF.e2, 10);
        }

        [Fact]
        public void UtmForwardGivesKnownGridValues()
        {
            var wgs = new Ellipsoid(Ellipsoid.Models.WGS84);
            // 0N 6E is 3 degrees east of the zone 31 meridian: 333978.56 m from it on the grid.
            var (x, y) = projectUTM.ForwardUtm(wgs.a, wgs.e, 0, 3, 0.9996, 0, 6);
            Assert.Equal(333978.56, x, 1);
            Assert.Equal(0, y, 3);
            // On the central meridian the northing is k0 times the meridian arc: 45N gives 4982950.4.
            (x, y) = projectUTM.ForwardUtm(wgs.a, wgs.e, 0, 3, 0.9996, 45, 3);
            Assert.Equal(0, x, 3);
            Assert.Equal(4982950.4, y, 0);
        }

        [Fact]
        public void DatumShiftIsReadFromTheWktToWgs84Node()
        {
            var trf = new TRF("PROJCS[\"x\",GEOGCS[\"y\",DATUM[\"z\",SPHEROID[\"GRS 1980\",6378137,298.257222101],TOWGS84[-199.87,74.79,246.62,0.5,-1.25,0.75,1.5]]]]");
            Assert.Equal(-199.87, trf.DX);
            Assert.Equal(246.62, trf.DZ);
            Assert.Equal(-1.25, trf.RY);
            Assert.Equal(1.5, trf.SC);
            var none = new TRF("GEOGCS[\"WGS 84\"]");
            Assert.Equal(0, none.DX);
        }
    }
}
