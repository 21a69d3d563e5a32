// Tests of the geodetic models: ellipsoid constants and datum shifts read from WKT.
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
