// Faults of the views and view models mended in the sweep (issue 23), tested through the code
// the window's buttons start, on a drawing of the host stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Views.Cadaster_Views;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Sweep
{
    [Collection("Console")]
    public class ViewFaultTests
    {
        private static Database NewDrawing()
        {
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("").Database;
        }

        private static Polyline Pline(bool closed, params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            pl.Closed = closed;
            return pl;
        }

        private static List<double> LotAreas(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Polyline>()
                    .Select(p => Math.Round(p.Area, 3)).OrderByDescending(a => a).ToList();
            }
        }

        private static List<double> SubdivideByArea(bool left, double plotArea)
        {
            Database db = NewDrawing();
            // A 20 by 10 lot split by a wall at x = 10 into two sides of 100 each.
            var floor = new SP_Polyline(Pline(true, 0, 0, 20, 0, 20, 10, 0, 10));
            var wall = new SP_Polyline(Pline(false, 10, -5, 10, 15));
            List<SP_Polyline> halves = floor.divideIntoTwo(wall, true);
            var vm = new SubdivisionModel(halves[0], halves[1], wall, new Point3d(10, -5, 0));
            if (left) { vm.IsLeftSide = true; vm.IsLeftArea = true; vm.LeftPlotArea = plotArea; }
            else { vm.IsRightSide = true; vm.IsRightArea = true; vm.RightPlotArea = plotArea; }
            vm.OkCommand.Execute(null);
            return LotAreas(db);
        }

        [Fact]
        public void SubdivisionByPlotAreaCutsTheWholePlotsOfEitherSide()
        {
            // DDY_SP, plot area mode: the model works out how many whole plots of the area typed
            // fit and what is left over (nothing set them, so the left side drew nothing and the
            // right one failed on an empty cut list); an exact fit gives no empty last lot.
            Assert.Equal(new List<double> { 25, 25, 25, 25 }, SubdivideByArea(false, 25));
            Assert.Equal(new List<double> { 25, 25, 25, 25 }, SubdivideByArea(true, 25));
            Assert.Equal(new List<double> { 30, 30, 30, 10 }, SubdivideByArea(true, 30));
        }
    }
}
