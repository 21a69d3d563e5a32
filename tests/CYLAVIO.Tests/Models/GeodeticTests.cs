// Tests of the geodetic projections: UTM and oblique stereographic, forward and back.
using System;
using CYLAVIO.Models.Geodetic;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class GeodeticTests
    {
        [Fact]
        public void UtmForwardGivesKnownGridValuesAndInverts()
        {
            var wgs = new Ellipsoid(Ellipsoid.Models.WGS84);
            // 0N 6E is 3 degrees east of the zone 31 meridian: 333978.56 m from it on the grid.
            var (x, y) = projectUTM.ForwardUtm(wgs.a, wgs.e, 0, 3, 0.9996, 0, 6);
            Assert.InRange(x, 333978.5, 333978.6);
            Assert.Equal(0, y, 3);
            // On the central meridian the northing is k0 times the meridian arc: 45N gives 4982950.4.
            (x, y) = projectUTM.ForwardUtm(wgs.a, wgs.e, 0, 3, 0.9996, 45, 3);
            Assert.Equal(0, x, 3);
            Assert.Equal(4982950.4, y, 0);

            // Through a zone-31 projection with its false easting, and back.
            var prj = new CYLAVIO.Models.Projection { semiMajorAxis = wgs.a, flattening = 298.257223563, centerMeridian = 3, falseEasting = 500000, scaleFactor = 0.9996 };
            var utm = new projectUTM(wgs);
            projXY p = utm.ForwardProject(new LatLon(45.5, 4.25), prj);
            Assert.Equal(597658.4, p.X, 0);
            LatLon back = utm.backwardProject(p, prj);
            Assert.Equal(45.5, back.lat, 7);
            Assert.Equal(4.25, back.lon, 7);
            Assert.Equal(0.9996, utm.getGridScaleFactor(new LatLon(45.5, 3)), 9);
        }

        [Fact]
        public void UtmGridScaleFactorInFeetIsTheCentralMeridiansScale()
        {
            // A UTM zone 17N grid in US survey feet: a point on its central meridian (the false
            // easting, 1640416.667 ft = 500000 m) has the scale factor 0.9996.
            var prj = new CYLAVIO.Models.Projection { projectedSystem = "NAD83 / UTM zone 17N (ftUS)", semiMajorAxis = 6378137, flattening = 298.257222101, centerMeridian = -81, falseEasting = 1640416.667, scaleFactor = 0.9996, unitValue = 0.3048006096012192 };
            Assert.Equal(0.9996, prj.getGridScaleFactor(new projXY(1640416.667, 14763750)), 6);
        }

        [Fact]
        public void ObliqueStereographicForwardAndBack()
        {
            // Bessel 1841 with the Dutch national grid's origin; 53N 6E lies at 196105.28 E, 557057.74 N.
            var prj = new CYLAVIO.Models.Projection { semiMajorAxis = 6377397.155, flattening = 299.15281, latOfOrigin = 52.15616056, centerMeridian = 5.38763889, scaleFactor = 0.9999079, falseEasting = 155000, falseNorthing = 463000 };
            var st = new StereoProj(new Ellipsoid(6377397.155, 299.15281), 5.38763889, 52.15616056);
            projXY p = st.forwardProject(new LatLon(53, 6), prj);
            Assert.Equal(196105.28, p.X, 1);
            Assert.Equal(557057.74, p.Y, 1);
            LatLon back = st.backwardProject(p, prj);
            Assert.Equal(53, back.lat, 7);
            Assert.Equal(6, back.lon, 7);
        }

        [Fact]
        public void LambertMeridianArcMatchesTheEllipsoidsArc()
        {
            // WGS84 meridian arcs from the equator: 30N is 3320113.398 m, 60N 6654072.819 m.
            var lcc = new LambertConformalConic(new Ellipsoid(Ellipsoid.Models.WGS84), new ProjectionParameters());
            Assert.Equal(3320113.398, lcc.MeridianArcLength(30), 3);
            Assert.Equal(6654072.819, lcc.MeridianArcLength(60), 3);
        }
    }
}
