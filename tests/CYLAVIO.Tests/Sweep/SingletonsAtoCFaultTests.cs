// Faults of the Singletons files A to C that their comments told of as if meant: the section lines
// along an alignment fell every fifth interval, and the drawing scaling turned the drawing by its
// scale factor instead. (The contour levels' drift is tested with their steps, in
// Singletons/TopographyRuleTests.)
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

namespace CYLAVIO.Tests.Sweep
{
    [Collection("Console")]
    public class SingletonsAtoCFaultTests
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
    }
}
