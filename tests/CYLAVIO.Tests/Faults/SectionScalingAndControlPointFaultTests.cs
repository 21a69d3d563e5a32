// Faults of the Singletons files that their comments told of as if meant: the section lines
// along an alignment fell every fifth interval, the drawing scaling turned the drawing by its
// scale factor instead, the control-point readers threw on a blank or short line, and an
// alignment's length was tagged under an integer code. (The contour levels' drift is tested with
// their steps, in Singletons/TopographyRuleTests.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Models.Topography;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Faults
{
    [Collection("Console")]
    public class SectionScalingAndControlPointFaultTests
    {
        private static Polyline Pline(params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return pl;
        }

        [Fact]
        public void SectionLinesFallEveryIntervalAlongTheAlignment()
        {
            // The alignment windows draw their section lines from these samplers (the windows and
            // their view model hold WPF types, so Mono can't run them): a 100 long alignment
            // sampled every 10 from chainage 1000 gets a line at every interval and one at its end.
            using (Polyline alignment = Pline(0, 0, 100, 0))
            {
                List<XSECLINE> fixedWidth = CrossSectionDrawer.SampleSectionsByCount(alignment, 10, 5, 1000);
                Assert.Equal(Enumerable.Range(0, 11).Select(i => 1000.0 + 10 * i), fixedWidth.Select(l => Math.Round(l.chainage, 6)));
                Assert.Equal(new Point3d(30, 0, 0), fixedWidth[3].center);
                List<XSECLINE> sideWidths = CrossSectionDrawer.SampleSectionsByRange(alignment, 10, 3, 4, 0);
                Assert.Equal(Enumerable.Range(0, 11).Select(i => 10.0 * i), sideWidths.Select(l => Math.Round(l.chainage, 6)));
            }
        }

        [Fact]
        public void AlignmentTagKeepsTheLengthAsAReal()
        {
            // The alignment window tags each alignment's polyline with its name, handle and
            // length; the length is a real, so it goes under the real code 1040, not the 32-bit
            // integer code 1071.
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            ObjectId plId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                Polyline pl = Pline(0, 0, 12.5, 0);
                plId = ms.AppendEntity(pl);
                tr.AddNewlyCreatedDBObject(pl, true);
                tr.Commit();
            }

            CrossSectionDrawer.SetAlignmentXdata(plId.Handle, plId, "AL_1", 12.5);

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                TypedValue[] values = tr.GetObject(plId, OpenMode.ForRead).GetXDataForApplication(CYLAVIO.Settings.XdataApps.xdataAlignApp).AsArray();
                Assert.Equal(new TypedValue(1000, "AL_1"), values[1]);
                Assert.Equal(new TypedValue(1040, 12.5), values[3]);
            }
        }

        [Fact]
        public void DrawingScalingScalesAboutTheChosenPoint()
        {
            // The grid-to-ground and change-units windows scale the drawing by their factor about a
            // point (their view models can't be built here: their tables are not in the project).
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            ObjectId lineId, plId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                var line = new Line(new Point3d(11, 0, 0), new Point3d(12, 5, 0));
                lineId = ms.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);
                Polyline pl = Pline(10, 0, 14, 3);
                plId = ms.AppendEntity(pl);
                tr.AddNewlyCreatedDBObject(pl, true);
                tr.Commit();
            }

            BlockExporter.ExportScaledDrawing(2, new Point3d(10, 0, 0), false);

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var line = (Line)tr.GetObject(lineId, OpenMode.ForRead);
                Assert.Equal(0, line.StartPoint.DistanceTo(new Point3d(12, 0, 0)), 6);
                Assert.Equal(0, line.EndPoint.DistanceTo(new Point3d(14, 10, 0)), 6);
                var pl = (Polyline)tr.GetObject(plId, OpenMode.ForRead);
                Assert.Equal(0, pl.GetPoint2dAt(1).GetDistanceTo(new Point2d(18, 6)), 6);
            }
        }

        [Fact]
        public void ControlPointGridReadsAFileWithABlankLine()
        {
            // The control-point transformation reads its source and target points with this
            // reader; a blank line (here the one before the end) keeps its row of zeros.
            string file = Path.Combine(Path.GetTempPath(), "cylavio-grid-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, "1,a,10,20\n2,b,30,40\n\n");

            double[,] grid = BlockExporter.ReadNumericGrid(file);

            Assert.Equal(3, grid.GetLength(0));
            Assert.Equal(new double[] { 10, 20, 30, 40, 0, 0 }, new[] { grid[0, 1], grid[0, 2], grid[1, 1], grid[1, 2], grid[2, 1], grid[2, 2] });
        }

        [Fact]
        public void DatumPointFileWithAShortLineIsRefused()
        {
            // The datum-point command reports a bad file when this reader answers false.
            string file = Path.Combine(Path.GetTempPath(), "cylavio-datum-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "1_100_200_10_20\n2_300_400\n");
            var points = new List<CYLAVIO.Models.Geodetic.DatumPoint>();

            Assert.False(BlockExporter.TryReadDatumPoints(file, ref points));
            Assert.Single(points);
        }
    }
}
