// Tests of the cartography jobs behind their windows' buttons, each run as the button runs it on a
// drawing of the host stand-in: the north arrow, the symbol replacement, the map grid, the polyline
// dimensions, the callout, the coordinate label and the segment labels. (The north arrow's and the
// segment labels' view models hold WPF images or brushes and can't load under Mono, so those tests
// start at the code their buttons hand the values to. The scale bar's OK hands its view model itself
// to SymbolPlacer.InsertScaleBar, so no test reaches it.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CYLAVIO.Enums;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Views.Cartography_Views;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Cartography
{
    [Collection("Console")]
    public class CartographyJobTests
    {
        private static Database NewDrawing(string input = "")
        {
            Console.SetOut(new StringWriter());
            Console.SetIn(new StringReader(input));
            Database db = Application.DocumentManager.Add("").Database;
            HostApplicationServices.WorkingDatabase = db;
            return db;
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

        private static void DefineBlock(Database db, string name)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var block = new BlockTableRecord { Name = name };
                bt.Add(block);
                tr.AddNewlyCreatedDBObject(block, true);
                var line = new Line(new Point3d(0, 0, 0), new Point3d(0, 1, 0));
                block.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);
                tr.Commit();
            }
        }

        private static List<T> InModelSpace<T>(Database db) where T : Entity
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                var found = new List<T>();
                foreach (ObjectId id in ms)
                    if (tr.GetObject(id, OpenMode.ForRead) is T e) found.Add(e);
                tr.Commit();
                return found;
            }
        }

        [Fact]
        public void NorthArrowIsPlacedAndReadBackAsTheModifyWindowShowsIt()
        {
            Database db = NewDrawing();
            DefineBlock(db, "NA_1");
            // OK of the north-arrow window: scale 2 and rotation 90 degrees at the picked point.
            var arrow = (BlockReference)SymbolPlacer.InsertBlock(CYLAVIO.Settings.Paths.NorthArrowDwgFilePath, "NA_1", new Point3d(10, 20, 5), 2, 90 * Math.PI / 180);

            var placed = InModelSpace<BlockReference>(db).Single();
            Assert.Equal(new Point3d(10, 20, 0), placed.Position);
            Assert.NotNull(placed.XData);
            Drawing.NorthArrowProp prop = Drawing.GetNorthArrowProp(arrow.ObjectId);
            Assert.Equal("NA_1", prop.name);
            Assert.Equal(2, prop.scale);
            Assert.Equal(90, prop.rotation, 9);
        }

        [Fact]
        public void ModifySymbolReplacesThePickedSymbol()
        {
            Database db = NewDrawing();
            DefineBlock(db, "SYM_1");
            ObjectId blockId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                blockId = ((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))["SYM_1"];
                tr.Commit();
            }
            ObjectId picked = Add(db, new BlockReference(new Point3d(5, 5, 0), blockId) { ScaleFactors = new Scale3d(1.5, 1.5, 1.5) });

            // The window opens on the picked symbol; OK replaces it with the values in its boxes.
            var vm = new SymbolViewModel(picked);
            Assert.Equal(1.5, vm.Size);
            SymbolPlacer.ReplaceSymbolBlock(vm.Id, vm.Symbol, 3, vm.Scale);

            // The old reference is gone; whether the new one is appended is read from the hidden
            // number table (empty here), so it stays out of model space.
            Assert.True(picked.IsErased);
        }

        [Fact]
        public void GridOkDrawsTheGridBlockAtTheSpacing()
        {
            Database db = NewDrawing();
            // The grid window's view model, as its constructor leaves it for two corners picked
            // at (0,0) and (100,50), with spacings of 25 typed in (its constructor loads the
            // style images, which needs WPF).
            var vm = (GridInputViewModel)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GridInputViewModel));
            typeof(GridInputViewModel).GetField("_projection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, new Projection());
            typeof(GridInputViewModel).GetField("_lannodex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, new UnitLANNODEX("m", 1));
            vm.Id = SymbolUtilityServices.GetBlockModelSpaceId(db);
            vm.FirstCorner = new Point3d(0, 0, 0);
            vm.SecondCorner = new Point3d(100, 50, 0);
            vm.XAxisSpacing = 25;
            vm.YAxisSpacing = 25;
            vm.TextHeight = 2;

            vm.ClickDDCommand.Execute(null);

            Assert.True(vm.IsConfirmed);
            var grid = InModelSpace<BlockReference>(db).Single();
            Assert.Equal(grid.ObjectId, vm.Id);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var block = (BlockTableRecord)tr.GetObject(grid.BlockTableRecord, OpenMode.ForRead);
                var entities = block.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).ToList();
                // The frame's 4 sides, 5 eastings (0..100) and 3 northings (0..50) by 25.
                Assert.Equal(4 + 5 + 3, entities.OfType<Line>().Count());
                Assert.Contains(entities.OfType<DBText>(), t => t.TextString == "75");
                tr.Commit();
            }
        }

        [Fact]
        public void PolylineDimensionsOkSettingsReachTheLabelling()
        {
            Database db = NewDrawing("all\n");
            var square = new Polyline();
            foreach (var p in new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10) })
                square.AddVertexAt(square.NumberOfVertices, p, 0, 0, 0);
            square.Closed = true;
            Add(db, square);

            // The check boxes ticked: vertex coordinates, side lengths and the area.
            var vm = new PolylineDimensionTable_VM { CloseAction = () => { } };
            vm.bVertex = true;
            vm.bLinearDim = true;
            vm.bAngularDim = false;
            vm.CreateDimensions = false;
            vm.CreateAngularDimensions = false;
            vm.ShowArea = true;
            vm.ShowPerimeter = false;
            vm.bInsertTable = false;
            vm.CoordinatesPrecision = 1;
            vm.DimensionPrecision = 0;
            vm.textHeight = 2;
            vm.cmdOK.Execute(null);
            CYLAVIO.Commands.LBLUTM_Analysis.Run();

            var texts = InModelSpace<DBText>(db).Select(t => t.TextString).ToList();
            Assert.Equal(4 + 4 + 1, texts.Count);
            Assert.Contains("10.0, 10.0", texts);
            Assert.Equal(4, texts.Count(t => t == "10"));
            Assert.Contains("A = 100", texts);
            Assert.All(InModelSpace<DBText>(db), t => Assert.Equal(2, t.Height));
        }

        [Fact]
        public void CalloutOkDragsALeaderFromThePickedPoint()
        {
            // The point, the leader's end point, then Enter ends the leader.
            Database db = NewDrawing("5,5\n20,10\n\n");
            var vm = new CallOut_VM(false) { Close = () => { } };

            vm.SaveCommand.Execute(null);

            MLeader leader = InModelSpace<MLeader>(db).Single();
            Assert.Equal("5.000, 5.000, 0.000", leader.MText.Contents);
            // The leader runs from the picked point to the end point, where the text sits.
            Assert.Equal(new Point3d(5, 5, 0), leader.GeometricExtents.MinPoint);
            Assert.Equal(new Point3d(20, 10, 0), leader.GeometricExtents.MaxPoint);
        }

        [Fact]
        public void CoordinateLabelCopyLabelsThePickedPoint()
        {
            Database db = NewDrawing("3,4\n8,9\n\n");
            var vm = new CoordinateLabelViewModel { CloseAction = () => { } };

            vm.CopyCommand.Execute(null);

            MLeader leader = InModelSpace<MLeader>(db).Single();
            // A drawing without a coordinate system is labelled with the point's X and Y.
            Assert.Equal("3.000\n4.000", leader.MText.Contents);
            Assert.Equal(new Point3d(3, 4, 0), leader.GeometricExtents.MinPoint);
        }

        [Fact]
        public void SegmentLabelsReadLeftToRightAboveEachSegment()
        {
            Database db = NewDrawing();
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(1.24, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(1.24, 5), 0, 0, 0);
            pl.AddVertexAt(3, new Point2d(0, 5), 0, 0, 0);

            // Lengths in feet (scale 0.3048) to two decimals, above the segments, aligned with them.
            Annotation_Helper.LabelPolySegments(pl, LabelContentType.Distances, BearingFormat.DecimalDegrees, BearingType.WholeCircle, TextOrientation.Aligned, LabelPosition.AboveSegment, ArcLabelPosition.MidPointOfArc, 1, "0", 0.3048, "", " ft", ",", ObjectId.Null, 2);
            var labels = InModelSpace<DBText>(db);
            Assert.Equal(new[] { "0.38 ft", "1.52 ft", "0.38 ft" }, labels.Select(t => t.TextString));
            Assert.All(labels, t => Assert.Equal(1, t.Height));
            // East and west runs both read left to right; the north run reads upwards.
            Assert.Equal(new[] { 0, Math.PI / 2, 0 }, labels.Select(t => t.Rotation));
            // Each label stands one text height off its segment, the east and west runs' on the same side.
            Assert.Equal(1, Math.Abs(labels[0].Position.Y), 9);
            Assert.Equal(labels[0].Position.Y, labels[2].Position.Y - 5, 9);
            Assert.Equal(1, Math.Abs(labels[1].Position.X - 1.24), 9);

            // Running numbers count on from the start number.
            Annotation_Helper.LabelPolySegments(pl, LabelContentType.RunningNumbers, BearingFormat.DecimalDegrees, BearingType.WholeCircle, TextOrientation.Upright, LabelPosition.OnSegment, ArcLabelPosition.MidPointOfArc, 1, "0", 1, "", "", ",", ObjectId.Null, 2, startNum: 7);
            Assert.Equal(new[] { "7", "8", "9" }, InModelSpace<DBText>(db).Skip(3).Select(t => t.TextString));
        }
    }
}
