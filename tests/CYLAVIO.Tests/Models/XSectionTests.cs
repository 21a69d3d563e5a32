// Tests of the cross-section model: the labels a section job gives a section's pairs, and the pair
// added at the centre.
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class XSectionTests
    {
        [Fact]
        public void SectionLabelsStandAtEachIntervalAndAtBothEnds()
        {
            // The section jobs label a section once its pairs are set (ProfileAssigner): here a
            // section along X from 0 to 20, its offsets counted back from the line's end, on ground
            // rising 0.1 per unit of X.
            var xs = new XSection(new XSECLINE(new Point3d(0, 0, 0), new Point3d(20, 0, 0)));
            xs.offElevPairs = new List<offElv> { new offElv(20, 100), new offElv(15, 100.5), new offElv(10, 101), new offElv(5, 101.5), new offElv(0, 102) };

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
