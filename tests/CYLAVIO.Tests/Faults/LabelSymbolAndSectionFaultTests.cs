// Faults mended in the Singletons classes, each through the first commit's own
// code: the letter codes of the parcel labels, the symbols placed at points, the detach of a data
// table, the world file of a mosaic, the crossings of a section with the contours and the offset
// corner dragged by the rotated rectangle command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Commands;
using CYLAVIO.Enums;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.DataModel;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Faults
{
    [Collection("Console")]
    public class LabelSymbolAndSectionFaultTests
    {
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

        private static List<T> ModelSpace<T>(Database db) where T : Entity
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                List<T> list = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
                tr.Commit();
                return list;
            }
        }

        [Fact]
        public void ParcelLetterCodesCarryIntoTheNextLetter()
        {
            Assert.Equal("B", PolylineCutter.ShiftLetters("A", 1));
            // Z plus one wraps to A and carries one into the letter on its left.
            Assert.Equal("BA", PolylineCutter.ShiftLetters("AZ", 1));
            Assert.Equal("BB", PolylineCutter.ShiftLetters("AY", 3));
            // A carry out of the first letter marks the code.
            Assert.Equal("ERRAA", PolylineCutter.ShiftLetters("ZZ", 1));
        }

        [Fact]
        public void SymbolsPlacedAtPointsStayInTheDrawingTurnedAsAsked()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var def = new BlockTableRecord { Name = "SYM" };
                bt.Add(def);
                tr.AddNewlyCreatedDBObject(def, true);
                var line = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
                def.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);
                tr.Commit();
            }

            // The symbol window's "at the vertices" placement: a symbol at each point of the
            // drawing, turned by the rotation typed in degrees.
            Add(db, new DBPoint(new Point3d(7, 8, 0)));
            SymbolPlacer.PlaceSymbolsAtSelection("", "SYM", 1, 90);
            BlockReference placed = ModelSpace<BlockReference>(db).Single(r => r.Position.X == 7);
            Assert.Equal(Math.PI / 2, placed.Rotation, 9);
        }

        private static SP_DataTable TableOn(Database db, ObjectId id, string name)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                if (ent.ExtensionDictionary.IsNull) return null;
                var dict = (DBDictionary)tr.GetObject(ent.ExtensionDictionary, OpenMode.ForRead);
                if (!dict.Contains(name)) return null;
                var xrec = (Xrecord)tr.GetObject(dict.GetAt(name), OpenMode.ForRead);
                return DrawingTableStore.TableJsonSerializer.DeserializeTable((byte[])xrec.Data.AsArray()[0].Value);
            }
        }

        [Fact]
        public void DetachTakesTheTableOffThePickedObjects()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            Database db = doc.Database;
            ObjectId l1 = Add(db, new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)));
            ObjectId l2 = Add(db, new Line(new Point3d(0, 1, 0), new Point3d(1, 1, 0)));
            ObjectId l3 = Add(db, new Line(new Point3d(0, 2, 0), new Point3d(1, 2, 0)));
            var table = new SP_DataTable { Name = "Pipes" };
            table.Fields.Add(new SP_Field { Name = "Diameter", FieldType = FieldDataType.Decimal });
            Console.SetIn(new StringReader(l1.Handle + " " + l2.Handle + "\n"));
            DrawingTableStore.AttachTableToSelection(table, doc.Editor.GetSelection().Value);

            // DeATTBL_SP's Select Objects (AttachData_View outside add mode): the picked objects
            // lose the table; one not picked keeps it, and a picked one without it gets none.
            Console.SetIn(new StringReader(l1.Handle + " " + l3.Handle + "\n"));
            DrawingTableStore.AddFeatures(table, doc.Editor.GetSelection().Value);
            Assert.Null(TableOn(db, l1, "Pipes"));
            Assert.Equal("Diameter", TableOn(db, l2, "Pipes").Fields.Single().Name);
            Assert.Null(TableOn(db, l3, "Pipes"));
        }

        [Fact]
        public void MosaicWorldFileWritesEveryTermOfANorthUpImage()
        {
            // A north-up mosaic of 100 by 50 pixels over 100 by 50 drawing units: its two rotation
            // terms are 0, written as 0 (not as empty lines a reader can't parse).
            string path = Path.Combine(Path.GetTempPath(), "sweep_sing2_" + Guid.NewGuid().ToString("N") + ".jgw");
            try
            {
                JpegTileSet.WriteTransform(100, 50, Tuple.Create(1000.0, 2000.0), Tuple.Create(1100.0, 2000.0), Tuple.Create(1000.0, 1950.0), new UnitLANNODEX("m", 1), path);
                string[] lines = File.ReadAllLines(path);
                Assert.Equal(6, lines.Length);
                double[] values = lines.Select(l => double.Parse(l, System.Globalization.CultureInfo.CurrentCulture)).ToArray();
                Assert.Equal(new[] { 1.0, 0.0, 0.0, -1.0 }, values.Take(4));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void OffsetDragPutsTheCornerAtTheOffsetPoint()
        {
            Console.SetIn(new StringReader("3,2,0\n"));
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            // RAT3_SP's second drag: the cursor 2 units left of the line (0,0)-(10,0) puts the
            // corner 2 units off the line's end, at (10,2), the corner drawn into the drawing.
            var jig = new LineOffsetJig(new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), Matrix3d.Identity);
            Assert.Equal(PromptStatus.OK, doc.Editor.Drag(jig).Status);
            Point2d corner = ((Polyline)jig.GetEntity()).GetPoint2dAt(1);
            jig.Dispose();
            Assert.Equal((10.0, 2.0), (Math.Round(corner.X, 9), Math.Round(corner.Y, 9)));
        }

        private static Polyline Pline(double elevation, params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            pl.Elevation = elevation;
            return pl;
        }

        [Fact]
        public void SectionSamplesOnlyTheContoursItCrosses()
        {
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            // The second contour stops at x = 40, short of the section at x = 50: it gives no
            // sample (taken as extended, it gave one at its elevation where it never was).
            var contours = new List<Polyline> { Pline(20, 0, 10, 100, 10), Pline(10, 0, 30, 40, 30) };
            List<ModelPoint> samples = ProfileBuilder.IntersectPolylines(contours, new Line(new Point3d(50, 0, 0), new Point3d(50, 50, 0)));
            Assert.Equal(new[] { (50.0, 10.0, 20.0) }, samples.Select(p => (Math.Round(p.x, 6), Math.Round(p.y, 6), p.ZCoordinate)));
            // The contours keep their own elevations afterwards.
            Assert.Equal(new[] { 20.0, 10.0 }, contours.Select(c => c.Elevation));
        }
    }
}
