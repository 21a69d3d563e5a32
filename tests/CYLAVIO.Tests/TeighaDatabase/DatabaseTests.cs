using System;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.TeighaDatabase
{
    public class DatabaseTests
    {
        private static ObjectId ModelSpace(Database db) => SymbolUtilityServices.GetBlockModelSpaceId(db);

        private static ObjectId Append(Database db, Entity e)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(ModelSpace(db), OpenMode.ForWrite);
                var id = ms.AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
                return id;
            }
        }

        [Fact]
        public void CommitKeepsAndAbortUndoes()
        {
            var db = new Database(true, true);
            var kept = Append(db, new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)));

            ObjectId dropped;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(ModelSpace(db), OpenMode.ForWrite);
                dropped = ms.AppendEntity(new Circle(Point3d.Origin, Vector3d.ZAxis, 1));
                tr.AddNewlyCreatedDBObject(dropped.GetObject(OpenMode.ForRead), true);
                ((Line)tr.GetObject(kept, OpenMode.ForWrite)).EndPoint = new Point3d(99, 0, 0);
                ((Line)tr.GetObject(kept, OpenMode.ForWrite)).Erase();
                // Disposed without Commit: everything above is undone.
            }
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(ModelSpace(db), OpenMode.ForRead);
                Assert.Equal(new[] { kept }, ms.Cast<ObjectId>().ToArray());
                var line = (Line)tr.GetObject(kept, OpenMode.ForRead);
                Assert.Equal(10, line.Length, 9);
                Assert.False(line.IsErased);
                Assert.False(dropped.IsValid);

                // An inner commit is kept only if the outer one commits too.
                using (var inner = db.TransactionManager.StartTransaction())
                {
                    ms.AppendEntity(new DBPoint(Point3d.Origin));
                    inner.Commit();
                }
                tr.Abort();
            }
            Assert.Single(((BlockTableRecord)ModelSpace(db).GetObject(OpenMode.ForRead)).Cast<ObjectId>());
        }

        [Fact]
        public void AppendedObjectsReadBackByIdHandleAndName()
        {
            var db = new Database(true, true);
            HostApplicationServices.WorkingDatabase = db;
            ObjectId layerId;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                layerId = layers.Add(new LayerTableRecord { Name = "Survey" });
                tr.AddNewlyCreatedDBObject(layerId.GetObject(OpenMode.ForRead), true);
                Assert.Throws<Teigha.Runtime.Exception>(() => layers.Add(new LayerTableRecord { Name = "SURVEY" }));
                tr.Commit();
            }
            var id = Append(db, new DBText { Position = new Point3d(1, 2, 0), TextString = "A1", Layer = "Survey" });
            Assert.Throws<Teigha.Runtime.Exception>(() => ((Entity)id.GetObject(OpenMode.ForWrite)).Layer = "missing");

            Assert.True(db.TryGetObjectId(id.Handle, out var found));
            Assert.Equal(id, found);
            var text = (DBText)found.GetObject(OpenMode.ForRead);
            Assert.Equal("A1", text.TextString);
            Assert.Equal(layerId, text.LayerId);
            Assert.True(((LayerTable)db.LayerTableId.GetObject(OpenMode.ForRead)).Has("survey"));
            Assert.Equal(ModelSpace(db), text.OwnerId);
            Assert.True(((LayerTableRecord)layerId.GetObject(OpenMode.ForRead)).IsUsed);
        }

        [Fact]
        public void XDataAndXrecordsRoundTrip()
        {
            var db = new Database(true, true);
            var id = Append(db, new Line(Point3d.Origin, new Point3d(1, 1, 0)));
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var e = (Entity)tr.GetObject(id, OpenMode.ForWrite);
                e.XData = new ResultBuffer(
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, "APP_A"),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "parcel 7"),
                    new TypedValue((int)DxfCode.ExtendedDataReal, 12.5),
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, "APP_B"),
                    new TypedValue((int)DxfCode.ExtendedDataInteger32, 3));
                // Setting one application's data replaces only that application's.
                e.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "APP_B"), new TypedValue((int)DxfCode.ExtendedDataInteger32, 4));

                e.CreateExtensionDictionary();
                var dict = (DBDictionary)tr.GetObject(e.ExtensionDictionary, OpenMode.ForWrite);
                dict.SetAt("INFO", new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, "kept")) });
                tr.Commit();
            }
            var line = (Entity)id.GetObject(OpenMode.ForRead);
            var a = line.GetXDataForApplication("app_a").AsArray();
            Assert.Equal(new[] { "APP_A", "parcel 7" }, new[] { a[0].Value, a[1].Value });
            Assert.Equal(12.5, a[2].Value);
            Assert.Equal(4, line.GetXDataForApplication("APP_B").AsArray()[1].Value);
            Assert.Equal(5, line.XData.AsArray().Length);
            Assert.Null(line.GetXDataForApplication("APP_C"));
            var xrec = (Xrecord)((DBDictionary)line.ExtensionDictionary.GetObject(OpenMode.ForRead)).GetAt("info").GetObject(OpenMode.ForRead);
            Assert.Equal("kept", xrec.Data.AsArray()[0].Value);
        }

        /// <summary>A closed "D", counter-clockwise: a 10 by 10 square whose right side is a half
        /// circle of radius 5 through (15,5) (bulge 1 from (10,0) to (10,10)).</summary>
        private static Polyline D()
        {
            var p = new Polyline();
            p.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            p.AddVertexAt(1, new Point2d(10, 0), 1, 0, 0);
            p.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
            p.AddVertexAt(3, new Point2d(0, 10), 0, 0, 0);
            p.Closed = true;
            return p;
        }

        [Fact]
        public void PolylineMeasuresWithBulges()
        {
            var p = D();
            Assert.Equal(30 + 5 * Math.PI, p.Length, 9);
            Assert.Equal(100 + Math.PI * 25 / 2, p.Area, 9);
            Assert.Equal(4, p.EndParam);
            Assert.Equal(SegmentType.Arc, p.GetSegmentType(1));
            Assert.Equal(new Point3d(15, 5, 0), p.GetPointAtParameter(1.5));
            Assert.True(new Point3d(15, 5, 0).IsEqualTo(p.GetPointAtDist(10 + 2.5 * Math.PI)));
            Assert.Equal(10 + 2.5 * Math.PI, p.GetDistAtPoint(new Point3d(15, 5, 0)), 9);
            Assert.Equal(1.5, p.GetParameterAtPoint(new Point3d(15, 5, 0)), 9);
            Assert.True(new Point3d(15, 5, 0).IsEqualTo(p.GetClosestPointTo(new Point3d(20, 5, 0), false)));
            // On the arc the parameter runs a half turn per unit: the derivative is pi*r along +y.
            Assert.True(new Vector3d(0, 5 * Math.PI, 0).IsEqualTo(p.GetFirstDerivative(1.5)));
            var ext = p.GeometricExtents;
            Assert.Equal(15, ext.MaxPoint.X, 9);
            Assert.Throws<Teigha.Runtime.Exception>(() => p.GetParameterAtPoint(new Point3d(5, 5, 0)));

            var parts = p.GetSplitCurves(new Point3dCollection(new[] { new Point3d(5, 0, 0), new Point3d(15, 5, 0) }));
            Assert.Equal(2, parts.Count);
            Assert.Equal(p.Length, parts.Cast<Polyline>().Sum(x => x.Length), 9);
            Assert.Equal(5 + 2.5 * Math.PI, ((Polyline)parts[0]).Length, 9);
        }

        [Fact]
        public void OffsetsGoRightForPositiveDistances()
        {
            var line = new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0));
            Assert.Equal(new Point3d(0, -2, 0), ((Line)line.GetOffsetCurves(2)[0]).StartPoint);

            // The D runs counter-clockwise, so its right is outside: +1 grows it.
            var grown = (Polyline)D().GetOffsetCurves(1)[0];
            Assert.Equal(4, grown.NumberOfVertices);
            Assert.True(new Point3d(-1, -1, 0).IsEqualTo(grown.GetPoint3dAt(0)));
            Assert.True(new Point3d(10, -1, 0).IsEqualTo(grown.GetPoint3dAt(1)));
            Assert.Equal(34 + 6 * Math.PI, grown.Length, 9);
            var shrunk = (Polyline)D().GetOffsetCurves(-1)[0];
            Assert.Equal(26 + 4 * Math.PI, shrunk.Length, 9);
            Assert.Equal(72 + 8 * Math.PI, shrunk.Area, 9);
            Assert.Equal(6, ((Circle)new Circle(Point3d.Origin, Vector3d.ZAxis, 5).GetOffsetCurves(1)[0]).Radius);
        }

        [Fact]
        public void IntersectionsOfLinesArcsAndPolylines()
        {
            var pts = new Point3dCollection();
            var a = new Line(new Point3d(0, 0, 0), new Point3d(4, 4, 0));
            var b = new Line(new Point3d(0, 4, 0), new Point3d(1, 3, 0));
            a.IntersectWith(b, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(0, pts.Count);
            a.IntersectWith(b, Intersect.ExtendArgument, pts, IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(new Point3d(2, 2, 0), pts[0]);

            // Skew 3D lines don't meet.
            pts.Clear();
            a.IntersectWith(new Line(new Point3d(0, 4, 1), new Point3d(4, 0, 1)), Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(0, pts.Count);

            // A horizontal line through the D's middle meets the left side and the arc.
            pts.Clear();
            new Line(new Point3d(-5, 5, 0), new Point3d(30, 5, 0)).IntersectWith(D(), Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
            var xs = pts.Cast<Point3d>().Select(p => Math.Round(p.X, 9)).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { 0.0, 15.0 }, xs);

            pts.Clear();
            new Circle(new Point3d(10, 0, 0), Vector3d.ZAxis, 5).IntersectWith(new Arc(new Point3d(16, 0, 0), 5, 0, Math.PI), Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(1, pts.Count);
            Assert.True(new Point3d(13, 4, 0).IsEqualTo(pts[0]));
        }
    }
}
