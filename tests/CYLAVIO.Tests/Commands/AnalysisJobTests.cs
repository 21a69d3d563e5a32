// The analysis and cadaster jobs behind their windows, run from what each window's button starts
// (the view model's member or the method its handler calls) on a drawing of the host stand-in,
// past the licence check of their commands; and the block preview command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Commands;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Carto;
using CYLAVIO.Views.Analysis_Views;
using CYLAVIO.Views.Cadaster_Views;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Commands
{
    [Collection("Console")]
    public class AnalysisJobTests
    {
        private static Database NewDrawing()
        {
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("").Database;
        }

        private static ObjectId Add(Database db, Entity ent)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                tr.Commit();
                return id;
            }
        }

        private static Polyline Pline(bool closed, params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            pl.Closed = closed;
            return pl;
        }

        private static List<T> ModelSpace<T>(Database db) where T : Entity
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
            }
        }

        [Fact]
        public void BufferLineOkDrawsTheBandOfEachPickedPolyline()
        {
            // BFL_SP: OK buffers the picked polylines on the buffer layer the command made. The
            // window's options read hidden strings (all empty), so the option is the first: both
            // sides.
            Database db = NewDrawing();
            CYLAVIO.Drawing.createLayer(CYLAVIO.Settings.Layers.BUFFER, false, 3);
            ObjectId id = Add(db, Pline(false, 0, 0, 10, 0));
            var vm = new BufferLineModel(new[] { id }) { SelectedOption = "", Distance = 2, Round = false };
            bool closed = false;
            vm.CloseAction = () => closed = true;
            vm.DrawBuffers();

            Polyline band = ModelSpace<Polyline>(db).Single(p => p.ObjectId != id);
            Assert.Equal(CYLAVIO.Settings.Layers.BUFFER, band.Layer);
            Assert.True(band.Closed);
            Assert.Equal(40, band.Area, 6);
            Assert.Equal(-2, band.GeometricExtents.MinPoint.Y, 6);
            Assert.Equal(2, band.GeometricExtents.MaxPoint.Y, 6);
            Assert.True(closed);
        }

        [Fact]
        public void DeleteBlocksOkDeletesTheInsertsOfTheTickedBlocksOnly()
        {
            // DLB_SP: the window lists the drawing's blocks; OK deletes every insert of the ticked
            // ones while deleting is ticked.
            Database db = NewDrawing();
            ObjectId Block(string name)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    var btr = new BlockTableRecord { Name = name };
                    ObjectId btrId = bt.Add(btr);
                    tr.AddNewlyCreatedDBObject(btr, true);
                    tr.Commit();
                    return btrId;
                }
            }
            ObjectId tree = Block("TREE"), rock = Block("ROCK");
            ObjectId tree1 = Add(db, new BlockReference(new Point3d(0, 0, 0), tree));
            ObjectId tree2 = Add(db, new BlockReference(new Point3d(5, 0, 0), tree));
            ObjectId rock1 = Add(db, new BlockReference(new Point3d(9, 0, 0), rock));

            List<BlockInfo> blocks = BlocksAndData.GetAllBlockNames(Application.DocumentManager.MdiActiveDocument, Path.GetTempPath());
            var vm = new DelBlocksModel(blocks, true);
            vm.DeleteSelected();
            Assert.False(tree1.IsErased || rock1.IsErased);

            blocks.Single(b => b.name == "TREE").isSelected = true;
            vm.DeleteBlocks = false;
            vm.DeleteSelected();
            Assert.False(tree1.IsErased);

            vm.DeleteBlocks = true;
            vm.DeleteSelected();
            Assert.True(tree1.IsErased && tree2.IsErased);
            Assert.False(rock1.IsErased);
        }

        // DDY_SP: the command splits the parcel in two by the wall and gives the window the first
        // piece as its right side and the second as its left; OK cuts the side chosen in the mode
        // chosen and draws the lots for good. The wall meets the outline at two of its vertices,
        // leaving 50 on one side and 150 on the other.
        private static List<Polyline> Subdivide(Action<SubdivisionModel> choose)
        {
            Database db = NewDrawing();
            var floor = new SP_Polyline(Pline(true, 0, 0, 5, 0, 20, 0, 20, 10, 5, 10, 0, 10));
            var wall = new SP_Polyline(Pline(false, 5, -5, 5, 15));
            List<SP_Polyline> halves = floor.divideIntoTwo(wall, true);
            Assert.Equal(new[] { 50.0, 150.0 }, halves.Select(h => Math.Round(h.getArea(), 6)));
            var vm = new SubdivisionModel(halves[0], halves[1], wall, new Point3d(5, -5, 0));
            choose(vm);
            vm.OkCommand.Execute(null);
            return ModelSpace<Polyline>(db);
        }

        private static IEnumerable<double> Areas(List<Polyline> lots) => lots.Select(p => Math.Round(p.Area, 3)).OrderByDescending(a => a);

        [Fact]
        public void SubdivisionOkDrawsTheLotsOfTheChosenSide()
        {
            // Equal plots: the left side in four, all east of the wall.
            List<Polyline> lots = Subdivide(vm => { vm.IsLeftSide = true; vm.IsLeftPlots = true; vm.LeftPlots = 4; });
            Assert.Equal(new[] { 37.5, 37.5, 37.5, 37.5 }, Areas(lots));
            Assert.All(lots, lot => Assert.True(lot.GeometricExtents.MinPoint.X > 5 - 1e-6, lot.GeometricExtents.ToString()));

            // Plot area: the model works out how many whole plots of the area typed fit and what is
            // left over (nothing set them, so the left side drew nothing and the right one failed on
            // an empty cut list); an exact fit gives no empty last lot.
            lots = Subdivide(vm => { vm.IsRightSide = true; vm.IsRightArea = true; vm.RightPlotArea = 25; });
            Assert.Equal(new[] { 25.0, 25 }, Areas(lots));
            Assert.All(lots, lot => Assert.True(lot.GeometricExtents.MaxPoint.X < 5 + 1e-6, lot.GeometricExtents.ToString()));
            Assert.Equal(new[] { 40.0, 40, 40, 30 }, Areas(Subdivide(vm => { vm.IsLeftSide = true; vm.IsLeftArea = true; vm.LeftPlotArea = 40; })));
        }

        [Fact]
        public void BlockPreviewWritesEachUserBlocksPictureWithItsStrokes()
        {
            // _ExBlkPreview: each user block's 64 by 64 preview on white is saved as a PNG named
            // after the block in the temp folder. The block is a diagonal across a circle, both
            // 10 units wide: the picture fits them to 62 pixels from its lower left corner.
            Database db = NewDrawing();
            string name = "PREVIEW_" + Guid.NewGuid().ToString("N");
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var btr = new BlockTableRecord { Name = name };
                bt.Add(btr);
                tr.AddNewlyCreatedDBObject(btr, true);
                foreach (Entity e in new Entity[] { new Line(new Point3d(0, 0, 0), new Point3d(10, 10, 0)), new Circle(new Point3d(5, 5, 0), Vector3d.ZAxis, 5) })
                {
                    btr.AppendEntity(e);
                    tr.AddNewlyCreatedDBObject(e, true);
                }
                tr.Commit();
            }
            string png = Path.Combine(Path.GetTempPath(), name + ".png");

            UUQ_Commands.ExTest1();

            using (var image = new System.Drawing.Bitmap(png))
            {
                bool Dark(int x, int y) => image.GetPixel(x, y).GetBrightness() < 0.5;
                bool DarkNear(int x, int y) => Enumerable.Range(-1, 3).Any(dx => Enumerable.Range(-1, 3).Any(dy => Dark(x + dx, y + dy)));
                Assert.Equal(64, image.Width);
                // The diagonal's middle and the circle's top and left.
                Assert.True(DarkNear(32, 32));
                Assert.True(DarkNear(32, 2));
                Assert.True(DarkNear(2, 32));
                // The corners away from both stay white.
                Assert.False(Dark(2, 2) || Dark(61, 61));
            }
            File.Delete(png);
        }
    }
}
