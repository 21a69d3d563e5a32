// Tests of the parcel cuts of PolylineCutter: a lot cut by a line, and areas cut off it in turn.
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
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
        public void LotsAreCutByLinesAndByAreas()
        {
            var lot = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) });
            // The cut line is taken endless: a short line from the bottom edge cuts the whole lot.
            List<SP_Polyline> parts = lot.CutPolyline(new CutLine(new Point3d(4, 0, 0), new Point3d(4, 2, 0)));
            Assert.Equal(new[] { 60.0, 40.0 }, parts.Select(p => System.Math.Round(p.getArea(), 6)));
            Assert.True(parts[1].EndPoint.IsEqualTo(new Point3d(4, 0, 0)));
            Assert.Empty(lot.CutPolyline(new CutLine(new Point3d(20, 0, 0), new Point3d(20, 1, 0))));

            // Areas are taken one after the other from the start edge; the rest is the last piece.
            var square = new Polyline();
            foreach (var p in new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10) })
                square.AddVertexAt(square.NumberOfVertices, p, 0, 0, 0);
            square.Closed = true;
            List<Polyline> pieces = PolylineCutter.OffsetPolylineByDistances(square, new Line(new Point3d(0, 0, 0), new Point3d(0, 10, 0)), new List<double> { 20, 30 }, new Point3d(5, 5, 0), 0);
            Assert.Equal(new[] { 20.0, 30.0, 50.0 }, pieces.Select(p => System.Math.Round(p.Area, 3)));
            Assert.Equal(2, pieces[0].GeometricExtents.MaxPoint.X, 3);
        }
    }
}
