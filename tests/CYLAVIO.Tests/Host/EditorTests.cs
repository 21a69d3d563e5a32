// Tests of the host stand-in's editor: each prompt takes its answer from the next input line.
using System;
using System.IO;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Host
{
    [Collection("Console")]
    public class EditorTests
    {
        private static Editor EditorReading(string input)
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(new StringWriter());
            return new Document(new Database(true, false), "Test.dwg").Editor;
        }

        private static ObjectId Add(Database db, Entity e, string layer)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                if (!layers.Has(layer))
                {
                    layers.Add(new LayerTableRecord { Name = layer });
                }
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                e.SetDatabaseDefaults(db);
                e.Layer = layer;
                ObjectId id = space.AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
                return id;
            }
        }

        [Fact]
        public void PromptsTakePointsNumbersKeywordsEnterAndCancel()
        {
            Editor ed = EditorReading("3,4\n1.5,-2,7\nn\n\nmaybe\n\n\n-1\n*cancel*\n");
            PromptPointResult p = ed.GetPoint("\nPoint: ");
            Assert.Equal(PromptStatus.OK, p.Status);
            Assert.Equal(new Point3d(3, 4, 0), p.Value);
            Assert.Equal(new Point3d(1.5, -2, 7), ed.GetPoint("\nPoint: ").Value);

            var kw = new PromptKeywordOptions("\nSure? ");
            kw.Keywords.Add("Yes");
            kw.Keywords.Add("No");
            kw.Keywords.Default = "Yes";
            PromptResult k = ed.GetKeywords(kw);
            Assert.Equal(PromptStatus.OK, k.Status);
            Assert.Equal("No", k.StringResult);
            Assert.Equal("Yes", ed.GetKeywords(kw).StringResult);
            Assert.Equal(PromptStatus.Error, ed.GetKeywords(kw).Status);

            PromptDoubleResult d = ed.GetDouble(new PromptDoubleOptions("\nWidth: ") { DefaultValue = 2.5 });
            Assert.Equal(PromptStatus.OK, d.Status);
            Assert.Equal(2.5, d.Value);
            Assert.Equal(PromptStatus.None, ed.GetDouble(new PromptDoubleOptions("\nWidth: ")).Status);
            Assert.Equal(PromptStatus.Error, ed.GetDouble(new PromptDoubleOptions("\nWidth: ") { AllowNegative = false }).Status);
            Assert.Equal(PromptStatus.Cancel, ed.GetPoint("\nPoint: ").Status);
            Assert.Equal(PromptStatus.Cancel, ed.GetPoint("\nPoint: ").Status);
        }

        [Fact]
        public void SelectionsFollowHandlesFiltersAndAreas()
        {
            Editor ed = EditorReading("");
            Database db = ed.Document.Database;
            ObjectId road = Add(db, new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), "Roads");
            ObjectId wall = Add(db, new Line(new Point3d(0, 5, 0), new Point3d(10, 5, 0)), "Walls");
            ObjectId well = Add(db, new Circle(new Point3d(20, 20, 0), Vector3d.ZAxis, 1), "Roads");
            var filter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "LINE"), new TypedValue((int)DxfCode.LayerName, "road*") });
            Console.SetIn(new StringReader("all\n" + wall.Handle + " " + road.Handle + " " + well.Handle + "\n" + wall.Handle + "\nFFFF\n"));

            Assert.Equal(new[] { road }, ed.GetSelection(filter).Value.GetObjectIds());
            Assert.Equal(new[] { road }, ed.GetSelection(filter).Value.GetObjectIds());
            Assert.Equal(PromptStatus.Error, ed.GetSelection(filter).Status);
            Assert.Equal(PromptStatus.Error, ed.GetSelection().Status);
            Assert.Equal(new[] { road, well }, ed.SelectAll(new SelectionFilter(new[] { new TypedValue((int)DxfCode.LayerName, "Roads") })).Value.GetObjectIds());

            Assert.Equal(new[] { road, wall }, ed.SelectCrossingPolygon(new Point3dCollection { new Point3d(4, -1, 0), new Point3d(6, -1, 0), new Point3d(6, 6, 0) }, null).Value.GetObjectIds());
            var fence = new Point3dCollection { new Point3d(5, 3, 0), new Point3d(5, 10, 0), new Point3d(25, 22, 0) };
            Assert.Equal(new[] { wall, well }, ed.SelectFence(fence, null).Value.GetObjectIds());
        }

        private static Polyline Square(double x0, double y0, double size)
        {
            var p = new Polyline { Closed = true };
            p.AddVertexAt(0, new Point2d(x0, y0), 0, 0, 0);
            p.AddVertexAt(1, new Point2d(x0 + size, y0), 0, 0, 0);
            p.AddVertexAt(2, new Point2d(x0 + size, y0 + size), 0, 0, 0);
            p.AddVertexAt(3, new Point2d(x0, y0 + size), 0, 0, 0);
            return p;
        }

        [Fact]
        public void TraceBoundaryTakesTheSmallestClosedCurveRoundThePointAndItsIslands()
        {
            Editor ed = EditorReading("");
            Database db = ed.Document.Database;
            Add(db, new Circle(new Point3d(5, 5, 0), Vector3d.ZAxis, 100), "0");
            Add(db, Square(0, 0, 10), "0");
            Add(db, Square(6, 6, 2), "0");
            Add(db, Square(20, 20, 2), "0");
            DBObjectCollection found = ed.TraceBoundary(new Point3d(1, 1, 0), true);
            Assert.Equal(2, found.Count);
            Assert.Equal(100, ((Polyline)found[0]).Area, 6);
            Assert.Equal(4, ((Polyline)found[1]).Area, 6);
            Assert.Equal(1, ed.TraceBoundary(new Point3d(1, 1, 0), false).Count);
            Assert.Equal(0, ed.TraceBoundary(new Point3d(200, 0, 0), true).Count);
        }
    }
}
