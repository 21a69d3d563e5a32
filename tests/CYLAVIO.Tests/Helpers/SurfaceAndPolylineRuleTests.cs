// Tests of the rules the surface and polyline jobs rest on: the height of a plan point on a
// terrain face, and the polyline vertex adding and profile-region builders.
using CYLAVIO.Extensions;
using System.Linq;
using CYLAVIO.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Helpers
{
    public class SurfaceAndPolylineRuleTests
    {
        private static Polyline Open(params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2)
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return pl;
        }

        [Fact]
        public void FaceHeightLiesOnTheFacePlane()
        {
            // The plane z = x + 2y through (0,0,0), (10,0,10), (0,10,20).
            var face = new Face(new Point3d(0, 0, 0), new Point3d(10, 0, 10), new Point3d(0, 10, 20), new Point3d(0, 0, 0), true, true, true, true);
            Assert.Equal(8, face.getZ(new Point2d(2, 3)), 6);
        }

        [Fact]
        public void PolylinesTakeNewVerticesAndGiveProfileRegions()
        {
            // A point near a straight piece puts a vertex at its foot there; one on a vertex adds nothing.
            int idx = -1;
            Polyline pl = Open(0, 0, 10, 0, 10, 10).AddVertex(new Point3d(4, 1, 0), ref idx);
            Assert.Equal(1, idx);
            Assert.Equal(new Point2d(4, 0), pl.GetPoint2dAt(1));
            Assert.Equal(4, pl.AddVertex(new Point3d(10, 10, 0)).NumberOfVertices);

            // Splitting a half circle at its middle gives two quarter arcs, each with the bulge tan(pi/8).
            Polyline arc = new Polyline();
            arc.AddVertexAt(0, new Point2d(0, 0), 1, 0, 0);
            arc.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            arc.AddVertex(new Point3d(5, -6, 0));
            Assert.Equal(3, arc.NumberOfVertices);
            Assert.Equal(5, arc.GetPoint2dAt(1).X, 6);
            Assert.Equal(-5, arc.GetPoint2dAt(1).Y, 6);
            Assert.Equal(System.Math.Tan(System.Math.PI / 8), arc.GetBulgeAt(0), 6);
            Assert.Equal(System.Math.Tan(System.Math.PI / 8), arc.GetBulgeAt(1), 6);

            // The region under a profile takes every other profile vertex, then the base line from
            // its right end back to its left end, closed.
            Polyline region = Style_Helper.GetRegionUnderProfile(Open(0, 5, 1, 6, 2, 7, 3, 6, 4, 5), new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)));
            Assert.True(region.Closed);
            Assert.Equal(new[] { new Point2d(0, 5), new Point2d(2, 7), new Point2d(4, 5), new Point2d(4, 0), new Point2d(0, 0) },
                System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, region.NumberOfVertices), i => region.GetPoint2dAt(i)));
        }
        [Fact]
        public void RegionTurnedToPolylineFollowsItsBoundary()
        {
            // A clockwise 10 x 10 square whose top side bulges out in a half circle: its exploded
            // arc runs against the boundary, yet the polyline bounds the same area.
            Polyline square = Open(0, 0, 0, 10, 10, 10, 10, 0);
            square.SetBulgeAt(1, -1);
            square.Closed = true;
            var region = (Region)Region.CreateFromCurves(new DBObjectCollection { square })[0];
            Assert.Equal(100 + System.Math.PI * 12.5, region.toPolyline(false).Area, 6);
            // A circle's region gives the whole circle.
            var disc = (Region)Region.CreateFromCurves(new DBObjectCollection { new Circle(new Point3d(5, 5, 0), Vector3d.ZAxis, 2) })[0];
            Assert.Equal(System.Math.PI * 4, disc.toPolyline(false).Area, 6);
        }

        [Fact]
        public void GridRowsUnderAValleyProfileKeepTheirPiecesOnBothSlopes()
        {
            // A V-shaped ground line 40 high over a 100-wide base, grid spacing 1: the highest row
            // that meets both slopes (y 39.6) keeps its piece on each side of the valley.
            Polyline profile = Open(0, 40, 25, 22.5, 50, 5, 75, 22.5, 100, 40);
            var lines = Style_Helper.GetHorizontalGridLines(profile, new Line(new Point3d(0, 0, 0), new Point3d(100, 0, 0)), 1);
            var topRow = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(lines, l => System.Math.Abs(l.StartPoint.Y - 39.6) < 1e-6));
            Assert.Equal(2, topRow.Count);
            Assert.Equal(0, topRow[0].StartPoint.X, 6);
            Assert.Equal(100, topRow[1].EndPoint.X, 6);
        }

        [Fact]
        public void PolylineOpenedByIdIsACopyThatOutlivesItsTransaction()
        {
            // A polyline in a drawing, opened by its id and given one more vertex afterwards: the
            // copy takes it, the drawing's polyline, closed when the transaction ended, keeps two.
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.Add("");
            Database db = doc.Database;
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                Polyline pl = Open(0, 0, 10, 0);
                id = ms.AppendEntity(pl);
                tr.AddNewlyCreatedDBObject(pl, true);
                tr.Commit();
            }
            Polyline opened = global::Singletons.PolylineCutter.OpenPolyline(doc, id);
            opened.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
            Assert.Equal(3, opened.NumberOfVertices);
            using (Transaction tr = db.TransactionManager.StartTransaction())
                Assert.Equal(2, ((Polyline)tr.GetObject(id, OpenMode.ForRead)).NumberOfVertices);
        }

        [Fact]
        public void HatchBoundariesComeBackAsPolylinesOrAsTheirEdges()
        {
            // A hatch of a polyline gives the polyline back; one of a circle gives its edges, arcs
            // that go all round it.
            var db = new Database(true, true);
            Curve[] Boundary(Curve outline)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                    ObjectId id = ms.AppendEntity(outline);
                    tr.AddNewlyCreatedDBObject(outline, true);
                    var hatch = new Hatch();
                    ms.AppendEntity(hatch);
                    tr.AddNewlyCreatedDBObject(hatch, true);
                    hatch.AppendLoop(HatchLoopTypes.Outermost, new ObjectIdCollection { id });
                    tr.Commit();
                    return hatch.GetBoundary().ToArray();
                }
            }
            Polyline square = Open(0, 0, 4, 0, 4, 4, 0, 4);
            square.Closed = true;
            Assert.Equal(16, Assert.IsType<Polyline>(Assert.Single(Boundary(square))).Area, 6);
            Curve[] edges = Boundary(new Circle(new Point3d(1, 2, 0), Vector3d.ZAxis, 3));
            Assert.All(edges, e => Assert.Equal(3, Assert.IsType<Arc>(e).Radius, 6));
            Assert.Equal(6 * System.Math.PI, System.Linq.Enumerable.Sum(edges, e => ((Arc)e).Length), 6);
        }

        [Fact]
        public void PolylinesCrossingAtAnAngleGiveTheirCrossing()
        {
            // Two diagonals of a 10 x 10 square cross at (5,5), as polyline and as line.
            Polyline pl = Open(0, 0, 10, 10);
            Assert.Equal(new Point3d(5, 5, 0), Assert.Single(GEOM.IntersectPolylineWithPolyline(pl, Open(0, 10, 10, 0)).Cast<Point3d>()));
            Assert.Equal(new Point3d(5, 5, 0), Assert.Single(GEOM.IntersectPolylineWithLine(pl, new Line(new Point3d(0, 10, 0), new Point3d(10, 0, 0))).Cast<Point3d>()));
        }
    }
}
