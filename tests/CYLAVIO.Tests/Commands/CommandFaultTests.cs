// Faults mended in commands of CYLAVIO/Commands, through the code behind their licence checks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Commands;
using CYLAVIO.Models.Cadaster;
using DotNetExamples;
using LanlaZa.ApplicationServices;
using LanlaZa.Internal.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Commands
{
    [Collection("Console")]
    public class CommandFaultTests
    {
        private static List<Polyline> ModelSpacePolylines(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                List<Polyline> list = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Polyline>().ToList();
                tr.Commit();
                return list;
            }
        }

        [Fact]
        public void FrontageDivisionDrawsEveryPlot()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                var boundary = new LayerTableRecord { Name = CYLAVIO.Settings.Cadaster_Settings.PLOT_BOUNDARY };
                layers.Add(boundary);
                tr.AddNewlyCreatedDBObject(boundary, true);
                tr.Commit();
            }
            var lot = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 20, 0), new Point3d(0, 20, 0) });
            // The front is the lot's south side as one 10-unit segment: the cuts at 2.5, 5 and 7.5
            // along it all lie on segment 0, found by the parameter at each cut point (the
            // distance read as a segment index named segments 2, 5 and 7, so no cut was made).
            var front = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0) });
            // DFG_SP passes its right angle (90 degrees) on to the cut.
            Cadaster2_Commands.doDFG_CuttingAction(lot, front, 2.5, false, 90d);
            List<Polyline> plots = ModelSpacePolylines(db).OrderBy(p => p.GeometricExtents.MinPoint.X).ToList();
            // Four plots, each drawn (not only those under the minimum area) as a closed outline on
            // the boundary layer; cut at right angles to the front, each is a 2.5 by 20 strip, the
            // cuts in turn along the front, the last remainder after the last cut.
            Assert.Equal(4, plots.Count);
            Assert.All(plots, p =>
            {
                Extents3d box = p.GeometricExtents;
                Assert.True(p.Closed && p.Layer == CYLAVIO.Settings.Cadaster_Settings.PLOT_BOUNDARY);
                Assert.Equal(50, p.Area, 6);
                Assert.Equal(2.5, box.MaxPoint.X - box.MinPoint.X, 6);
                Assert.Equal(20, box.MaxPoint.Y - box.MinPoint.Y, 6);
            });
            for (int i = 0; i < 4; i++)
                Assert.Equal(2.5 * i, plots[i].GeometricExtents.MinPoint.X, 6);
        }

        [Fact]
        public void FrontageCutLineReachesAcrossTheLot()
        {
            // A 10 by 20 lot fronting on its south side: the cut from the front's middle at a right
            // angle runs north past the far side (it ran as long as the angle, 1.57).
            var lot = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 20, 0), new Point3d(0, 20, 0) });
            var front = new SP_Polyline(new List<Point3d> { new Point3d(0, 0, 0), new Point3d(10, 0, 0) });
            CutLine cut = global::Singletons.PolylineCutter.ComputeCutLine(new Point3d(5, 0, 0), lot, front, front.StartPoint, Math.PI / 2);
            Assert.Equal(5, cut.EndPoint.X, 6);
            Assert.True(cut.EndPoint.Y > 20);
        }

        [Fact]
        public void RibbonTabDeleteTakesBothPanelsSoCreateAddsThemOnce()
        {
            // The commands run as the host runner runs them; the profile they change is read here.
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            CuiProfile profile = CuiProfile.GetCurrent();
            for (int round = 0; round < 2; round++)
            {
                ExCUI.ExCuiCreateRibbonTab();
                Assert.Equal(2, profile.RibbonPanels.Count());
                Assert.Equal(2, profile.ActiveWorkspace.Panels.Count());
                ExCUI.ExCuiDeleteRibbonTab();
                Assert.Empty(profile.RibbonPanels);
                Assert.Empty(profile.ActiveWorkspace.Panels);
                Assert.Empty(profile.RibbonTabs);
            }
        }
    }
}
