// Tests of the cross-section model: sampling a surface along the section line, its summary values
// and labels, and the pair added at the centre.
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class XSectionTests
    {
        [Fact]
        public void SectionSampledOnASurfaceGivesItsPairsSummaryAndLabels()
        {
            // A plane rising 0.1 per unit of X, in two triangles; the section runs along X from 0 to 20.
            Point3d P(double x, double y) => new Point3d(x, y, 100 + 0.1 * x);
            var tris = new List<ElementTriangle> { new ElementTriangle(P(0, -5), P(20, -5), P(20, 5)), new ElementTriangle(P(0, -5), P(20, 5), P(0, 5)) };
            var xs = new XSection(new XSECLINE(new Point3d(0, 0, 0), new Point3d(20, 0, 0)));
            xs.evaluateOffElevPairsFromTin(tris, 5);

            // Offsets count back from the line's end: the start is at 20, the end at 0.
            Assert.Equal(new[] { 20.0, 15, 10, 5, 0 }, xs.offElevPairs.Select(p => p.offset).ToArray());
            Assert.Equal(100.0, xs.offElevPairs.First().elev, 9);
            Assert.Equal(102.0, xs.offElevPairs.Last().elev, 9);
            Assert.Equal(0, xs.cpDist);
            Assert.Equal(20, xs.pipeDist, 9);
            Assert.Equal(2, xs.maxLowerAreaDist, 9);
            // The area between the top level and the ground line is 20.
            Assert.Equal(19.999, xs.area, 9);

            xs.setLabelPairsParallel(10, (int)code_defns.direction.interval_only);
            Assert.Equal(5, xs.LabelPairs.Count);
            LabelPair mid = xs.LabelPairs.Single(l => l.RD == 10 && l.label.StartsWith("10.00 m"));
            Assert.Equal(101, mid.elevation, 9);
            Assert.Equal("10.00 m".PadRight(20) + "0.00 RD".PadRight(20) + "101.00 m", mid.label);
        }

        [Fact]
        public void CentrePairIsInterpolatedBetweenTheNearestSides()
        {
            var xs = new XSection(new List<offElv> { new offElv(-10, 100), new offElv(-4, 103), new offElv(6, 108), new offElv(12, 90) }, 0);
            xs.xline = new XSECLINE(new Point3d(0, 0, 0), new Point3d(30, 40, 0));
            xs.interpolateZero();
            offElv zero = xs.offElevPairs.Single(p => p.offset == 0);
            Assert.Equal(105, zero.elev, 9);
            Assert.Equal(15, zero.x, 9);
            Assert.Equal(20, zero.y, 9);
        }
    }
}
