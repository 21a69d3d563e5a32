using System;
using System.IO;
using System.Linq;
using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.HostGaps
{
    /// <summary>The rules the host stand-in's added members compute.</summary>
    public class HostGapsTests
    {
        private static Polyline Closed(params (double x, double y, double bulge)[] vertices)
        {
            var p = new Polyline { Closed = true };
            for (int i = 0; i < vertices.Length; i++) p.AddVertexAt(i, new Point2d(vertices[i].x, vertices[i].y), vertices[i].bulge, 0, 0);
            return p;
        }

        private static Polyline Square(double x, double y, double size) => Closed((x, y, 0), (x + size, y, 0), (x + size, y + size, 0), (x, y + size, 0));

        private static Region RegionOf(Curve c) => (Region)Region.CreateFromCurves(new DBObjectCollection { c })[0];

        [Fact]
        public void RegionBooleansUniteIntersectAndSubtractAreas()
        {
            Region Op(BooleanOperationType op, Curve a, Curve b)
            {
                var ra = RegionOf(a); var rb = RegionOf(b);
                ra.BooleanOperation(op, rb);
                Assert.Equal(0, rb.Area);
                return ra;
            }
            Assert.Equal(175, Op(BooleanOperationType.BoolUnite, Square(0, 0, 10), Square(5, 5, 10)).Area, 9);
            Assert.Equal(25, Op(BooleanOperationType.BoolIntersect, Square(0, 0, 10), Square(5, 5, 10)).Area, 9);
            Assert.Equal(0, Op(BooleanOperationType.BoolIntersect, Square(0, 0, 1), Square(5, 5, 1)).Area, 9);
            // A hole: its loop runs the other way, so the area drops by it and the perimeter grows.
            var holed = Op(BooleanOperationType.BoolSubtract, Square(0, 0, 10), Square(4, 4, 2));
            Assert.Equal(96, holed.Area, 9);
            Assert.Equal(48, holed.Perimeter, 9);
            // Arcs are followed closely: two apart circles unite to twice a circle's area.
            var two = Op(BooleanOperationType.BoolUnite, new Circle(Point3d.Origin, Vector3d.ZAxis, 1), new Circle(new Point3d(5, 0, 0), Vector3d.ZAxis, 1));
            Assert.Equal(2 * Math.PI, two.Area, 2);
        }

        [Fact]
        public void RegionCentroidCountsArcSegments()
        {
            // A half disc of radius 2 on the x axis: its centroid is 4r/3pi above the centre.
            var half = RegionOf(Closed((-2, 0, 0), (2, 0, 1)));
            Point3d origin = Point3d.Origin; Vector3d x = Vector3d.XAxis, y = Vector3d.YAxis;
            var c = half.AreaProperties(ref origin, ref x, ref y).Centroid;
            Assert.Equal(0, c.X, 9);
            Assert.Equal(8 / (3 * Math.PI), c.Y, 9);
        }

        [Fact]
        public void CurveConversionsKeepTheGeometry()
        {
            // A polyline with a half circle: its spline passes through the same points.
            var p = new Polyline();
            p.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            p.AddVertexAt(1, new Point2d(10, 0), 1, 0, 0);
            p.AddVertexAt(2, new Point2d(10, 4), 0, 0, 0);
            var chords = p.Spline.ToPolyline();
            Assert.Equal(p.EndPoint.DistanceTo(chords.EndPoint), 0, 9);
            for (int i = 0; i < chords.NumberOfVertices; i++)
            {
                var v = chords.GetPoint3dAt(i);
                double off = Math.Min(v.X <= 10 ? Math.Abs(v.Y) : 1, Math.Abs(v.DistanceTo(new Point3d(10, 2, 0)) - 2));
                Assert.True(off < 1e-9, "vertex " + i + " is " + off + " off the curve");
            }

            var arc = (Arc)Curve.CreateFromGeCurve(new CircularArc3d(new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(-1, 0, 0)));
            Assert.Equal(0, arc.StartPoint.DistanceTo(new Point3d(1, 0, 0)), 9);
            Assert.Equal(0, arc.EndPoint.DistanceTo(new Point3d(-1, 0, 0)), 9);
            Assert.Equal(Math.PI, arc.Length, 9);

            // A ray runs on past its second point, one way only.
            var ray = new Ray { BasePoint = new Point3d(5, 5, 0), SecondPoint = new Point3d(6, 5, 0) };
            var hits = new Point3dCollection();
            Square(0, 0, 10).IntersectWith(ray, Intersect.OnBothOperands, hits, IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(new[] { new Point3d(10, 5, 0) }, hits.Cast<Point3d>().ToArray());
        }

        [Fact]
        public void PlotToPdfWritesAPageOfTheMediaSize()
        {
            var settings = new PlotSettings(false);
            PlotSettingsValidator.Current.SetPlotConfigurationName(settings, "DWG To PDF.pc3", "ISO_full_bleed_A4_(297.00_x_210.00_MM)");
            var info = new PlotInfo { OverrideSettings = settings };
            new PlotInfoValidator().Validate(info);
            string file = Path.Combine(Path.GetTempPath(), "cylavio-plot-" + Guid.NewGuid().ToString("N") + ".pdf");
            var engine = PlotFactory.CreatePublishEngine();
            engine.BeginPlot(null, null);
            Assert.Equal(ProcessPlotState.ForegroundPlotting, PlotFactory.ProcessPlotState);
            engine.BeginDocument(info, "doc", null, 1, true, file);
            engine.BeginPage(new PlotPageInfo(), info, true, null);
            engine.EndPage(null);
            engine.EndDocument(null);
            engine.EndPlot(null);
            Assert.Equal(ProcessPlotState.NotPlotting, PlotFactory.ProcessPlotState);
            var reader = new iTextSharp.text.pdf.PdfReader(file);
            Assert.Equal(1, reader.NumberOfPages);
            Assert.Equal(297 / 25.4 * 72, reader.GetPageSize(1).Width, 1);
            Assert.Equal(210 / 25.4 * 72, reader.GetPageSize(1).Height, 1);
            reader.Close();
            File.Delete(file);
        }
    }
}
