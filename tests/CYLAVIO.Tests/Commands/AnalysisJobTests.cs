// The analysis, cadaster, Bing and QR jobs behind their windows, run from what each window's
// button starts (the view model's member or the method its handler calls) on a drawing of the
// host stand-in, past the licence check of their commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Commands;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels.Bing_VMs;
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

        [Fact]
        public void SubdivisionOkDrawsTheLotsOfTheChosenSide()
        {
            // DDY_SP: the command splits the parcel in two by the wall; OK cuts the left part into
            // as many equal plots as asked and draws them for good.
            Database db = NewDrawing();
            var floor = new SP_Polyline(Pline(true, 0, 0, 20, 0, 20, 10, 0, 10));
            var wall = new SP_Polyline(Pline(false, 10, -5, 10, 15));
            List<SP_Polyline> halves = floor.divideIntoTwo(wall, true);
            Assert.Equal(2, halves.Count);

            var vm = new SubdivisionModel(halves[0], halves[1], wall, new Point3d(10, -5, 0)) { IsLeftSide = true, IsLeftPlots = true, LeftPlots = 4 };
            vm.OkCommand.Execute(null);

            List<Polyline> lots = ModelSpace<Polyline>(db);
            Assert.Equal(4, lots.Count);
            Assert.All(lots, lot => Assert.Equal(halves[1].getArea() / 4, lot.Area, 3));
        }

        [Fact]
        public void ClippedLayoutIsPlottedToTheChosenPdf()
        {
            // CPDR_SP: once the PDF path is chosen, the clipped layout goes through PlotPdf's plot
            // steps to that file (the plot engine stand-in writes a blank page of the paper's size:
            // full-bleed A4 across).
            Database db = NewDrawing();
            ObjectId layoutId = LayoutManager.Current.CreateLayout("CPDR_Layout");
            string pdf = Path.Combine(Path.GetTempPath(), "cpdr_" + Guid.NewGuid().ToString("N") + ".pdf");
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                UUQ_Commands.plotLayout(Application.DocumentManager.MdiActiveDocument, (Layout)tr.GetObject(layoutId, OpenMode.ForRead), pdf);
                tr.Commit();
            }
            string text = File.ReadAllText(pdf);
            File.Delete(pdf);
            Assert.Contains("/Count 1 ", text);
            Assert.Contains("/MediaBox [0 0 841.89 595.28]", text);
        }

        [Fact]
        public void BingKeyOkKeepsTheKeyInTheUsersSettings()
        {
            // BINGKEY_SP: the key window's OK hands the key to Bing_Helper.setBingKey, which saves
            // it for later sessions.
            string before = Bing_Helper.getBingKey();
            try
            {
                Bing_Helper.setBingKey("KEY-123");
                Properties.Settings.Default.Reload();
                Assert.Equal("KEY-123", Bing_Helper.getBingKey());
            }
            finally
            {
                Bing_Helper.setBingKey(before);
            }
        }

        [Fact]
        public void BingWindowLaysItsTilesOverTheBoxAtTheZoomChosen()
        {
            // BNM_SP: the window's model lays the tiles the download fills over the polyline's
            // box. A projection of no known system puts the box at latitude 0, where a pixel at
            // zoom 18 is 0.597 m, so an 800-pixel tile is 477.7 m: 3 by 2 tiles cover 1000 by 500 m.
            NewDrawing();
            string chosen = Path.Combine(Path.GetTempPath(), "bnm", "BingMap_1.png");
            var vm = new Bing_VM(new projXY(5000, 2000), new projXY(6000, 2500), (new Projection(), new UnitLANNODEX("m", 1)),
                new Extents3d(new Point3d(5000, 2000, 0), new Point3d(6000, 2500, 0)), chosen);
            Assert.Equal(0.5972, vm.MapSourceMeridian.GetResolution(vm.ZoomLevel), 4);
            Assert.Equal(new[] { "0,0", "0,1", "0,2", "1,0", "1,1", "1,2" }, vm.mapTiles.Select(t => t.ID));
            Assert.All(vm.mapTiles, t => Assert.Equal(Path.Combine(Path.GetDirectoryName(chosen), t.ID + ".png"), t.filePath));
            Assert.Equal(5000 + 477.73 / 2, vm.mapTiles[0].TileX, 1);
            Assert.Equal(2500 - 477.73 * 1.5, vm.mapTiles[3].TileY, 1);
            Assert.Equal(1200, vm.mapTiles[0].TileHeight);

            // A wider zoom takes one tile; nothing is downloaded, so nothing is placed.
            vm.ZoomLevel = 15;
            Assert.Single(vm.mapTiles);
            bool closed = false;
            vm.BackgroundWorkCompleted = () => closed = true;
            vm.PlaceImages();
            Assert.Empty(ModelSpace<Entity>(Application.DocumentManager.MdiActiveDocument.Database));
            Assert.True(closed);
        }

        [Fact]
        public void BlockPreviewRunsFromTheHostRunnerByItsLocalName()
        {
            // _ExBlkPreview: the host files a command under its local name too, so the runner runs
            // it as ExBlkPreview (the leading underscore typed is taken off); with no block in the
            // drawing it only says it is done.
            string plugin = new Uri(typeof(UUQ_Commands).Assembly.CodeBase).LocalPath;
            string root = Path.GetDirectoryName(plugin);
            while (!File.Exists(Path.Combine(root, "CYLAVIO.sln"))) root = Path.GetDirectoryName(root);
            string exe = Path.Combine(root, "stubs", "HostRunner", "bin", new DirectoryInfo(Path.GetDirectoryName(plugin)).Parent.Name, "net48", "HostRunner.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new System.Diagnostics.ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "\"" + plugin + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (var p = System.Diagnostics.Process.Start(start))
            {
                p.StandardInput.Write("ExBlkPreview\n_ExBlkPreview\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(2, output.Split(new[] { CYLAVIO.Models.Helpers.strings.msgExBlkPrev }, StringSplitOptions.None).Length - 1);
                Assert.DoesNotContain("Unknown command", output);
            }
        }
    }
}
