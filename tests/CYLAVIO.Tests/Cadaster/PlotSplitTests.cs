// Tests of the plot division of PolylineCutter.MileageSplits: areas cut off a lot one after the other,
// parallel to a cut line, the rest kept as the last plot.
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Cadaster;
using Singletons;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Cadaster
{
    public class PlotSplitTests
    {
        [Fact]
        public void AreasAreCutOffInTurnAndTheRestComesLast()
        {
            var lot = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) });
            var edge = new CutLine(new Point3d(0, 0, 0), new Point3d(0, 10, 0));
            List<SP_Polyline> plots = PolylineCutter.SplitPolylineByCutLine(lot, edge, new List<double> { 30, 20 }, new Point3d(5, 5, 0), 5);
            Assert.Equal(new[] { 30.0, 20.0, 50.0 }, plots.Select(p => System.Math.Round(p.getArea(), 3)));
            // The first plot lies along the cut line, the second beside it.
            Assert.Equal(3, plots[0].vertices.Cast<Point3d>().Max(p => p.X), 3);
            Assert.Equal(5, plots[1].vertices.Cast<Point3d>().Max(p => p.X), 3);
        }
    }
}
