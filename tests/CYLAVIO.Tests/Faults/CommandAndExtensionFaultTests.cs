// Faults mended in CYLAVIO/Commands, CYLAVIO/Extensions and the files of CYLAVIO's root, through the
// first commit's own methods past the licence checks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Commands;
using CYLAVIO.Extensions;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Topography;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Faults
{
    [Collection("Console")]
    public class CommandAndExtensionFaultTests
    {
        private static Document NewDocument()
        {
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("");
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
        public void BlockAttributesAreReadThroughTheirIds()
        {
            Database db = NewDocument().Database;
            BlockReference reference;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var definition = new BlockTableRecord { Name = "PT" };
                ObjectId definitionId = table.Add(definition);
                tr.AddNewlyCreatedDBObject(definition, true);
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                reference = new BlockReference(new Point3d(1, 2, 0), definitionId);
                ms.AppendEntity(reference);
                tr.AddNewlyCreatedDBObject(reference, true);
                var attribute = new AttributeReference { Tag = "ELEVATION", TextString = "12.5" };
                reference.AttributeCollection.AppendAttribute(attribute);
                tr.AddNewlyCreatedDBObject(attribute, true);
                tr.Commit();
            }
            // The shapefile export takes a block's attribute columns and values from here.
            List<AttrInfo> attributes = reference.getAttrInfos();
            AttrInfo only = Assert.Single(attributes);
            Assert.Equal("ELEVATION", only.fullName);
            Assert.Equal("12.5", only.Value);
        }

        [Fact]
        public void CircleTurnedToPolylineKeepsItsArcs()
        {
            NewDocument();
            var circle = new Circle(new Point3d(3, 4, 0), Vector3d.ZAxis, 2);
            // The TIN draping draws a circle as 64 arcs; four show the same.
            Polyline outline = circle.ToPolyline(4);
            Assert.Equal(Math.PI * 4, outline.Area, 6);
            for (int i = 0; i < 4; i++)
                Assert.Equal(2, outline.GetPointAtParameter(i + 0.5).DistanceTo(circle.Center), 6);
        }

        [Fact]
        public void TableDrawnAboutTheOriginLandsAtTheInsertionPoint()
        {
            Document doc = NewDocument();
            // The line count and volume tables are built from the origin and inserted at the
            // picked corner, scaled to the width asked.
            var row = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
            doc.drawEntities(new List<Entity> { row }, new Point3d(10, 5, 0), 2);
            Line drawn = Assert.Single(ModelSpace<Line>(doc.Database));
            Assert.True(drawn.StartPoint.IsEqualTo(new Point3d(10, 5, 0)), drawn.StartPoint.ToString());
            Assert.True(drawn.EndPoint.IsEqualTo(new Point3d(12, 5, 0)), drawn.EndPoint.ToString());
        }

        [Fact]
        public void SurfaceElevationsCountEveryCorner()
        {
            NewDocument();
            // One face whose first corner is neither the lowest nor the highest: the TIN's range
            // (its xdata and legend classes) spans all three corners.
            var faces = new List<TriFace> { new TriFace(new Point3d(0, 0, 5), new Point3d(10, 0, 1), new Point3d(0, 10, 9)) };
            Assert.Equal(1, faces.getMinZ());
            Assert.Equal(9, faces.getMaxZ());
            // The volume by level averages the corners of each part, the two cut corners at the
            // level included: 10, 10 and 20 give 40/3.
            var part = new Point3dCollection(new[] { new Point3d(0, 0, 10), new Point3d(1, 0, 10), new Point3d(0, 1, 20) });
            Assert.Equal(40.0 / 3, part.getMeanElevationFromPoint3dCollection(), 9);
        }

        [Fact]
        public void PathLeavingAFaceThroughItsClosingEdgeCrossesIt()
        {
            NewDocument();
            var face = new TriFace(new Point3d(0, 0, 1), new Point3d(10, 0, 2), new Point3d(0, 10, 3));
            // The path starts inside the face and leaves it across the edge from the third corner
            // back to the first (x = 0), so the draping needs this face for its first stretch.
            var path = new Polyline();
            path.AddVertexAt(0, new Point2d(2, 2), 0, 0, 0);
            path.AddVertexAt(1, new Point2d(-5, 2), 0, 0, 0);
            Assert.True(face.doesIntersect(path));
        }

        [Fact]
        public void NewLayerTakesTheColourAsked()
        {
            Document doc = NewDocument();
            // The line table commands make their layer with a colour index.
            Drawing.createLayer("CYL_COLOUR_3", false, 3);
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                var lt = (LayerTable)tr.GetObject(doc.Database.LayerTableId, OpenMode.ForRead);
                var layer = (LayerTableRecord)tr.GetObject(lt["CYL_COLOUR_3"], OpenMode.ForRead);
                Assert.Equal(3, layer.Color.ColorIndex);
            }
        }

        [Fact]
        public void StakeLabelPadsTheMetresToThreeDigits()
        {
            // The section titles label a chainage with its kilometres and three-digit metres.
            Assert.Equal("12km+005", Drawing.getRdString(12005L, "#0km+000.###;#;#"));
            // The plain overload splits the same way: 1050 is 1 km and 50 m.
            Assert.Equal("1+050", Drawing.getRdString(1050d));
            Assert.Equal("12+345", Drawing.getRdString(12345d));
        }

        [Fact]
        public void LayoutsNamedInTheListAreAllDeleted()
        {
            NewDocument();
            Drawing.Createlayout("SHEET_A");
            Drawing.Createlayout("SHEET_B");
            Drawing.EraseAllLayouts(new List<string> { "SHEET_A", "SHEET_B" });
            Assert.DoesNotContain("SHEET_A", Drawing.getlayoutList());
            Assert.DoesNotContain("SHEET_B", Drawing.getlayoutList());
        }

        [Fact]
        public void XDataWithoutInputOrKeyEntryIsLeftAlone()
        {
            // Extended data of another kind (no INPUT: or O_KEY: entry) is passed over.
            Drawing.doActionBasedonXDATA(new ResultBuffer(new TypedValue(1001, "OTHER"), new TypedValue(1000, "NAME:A")), ObjectId.Null);
        }

        [Fact]
        public void NestedBlockEntitiesTakeTheOuterInsertion()
        {
            Database db = NewDocument().Database;
            BlockReference outer;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var inner = new BlockTableRecord { Name = "INNER" };
                ObjectId innerId = table.Add(inner);
                tr.AddNewlyCreatedDBObject(inner, true);
                var line = new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
                inner.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);
                var outerDef = new BlockTableRecord { Name = "OUTER" };
                ObjectId outerId = table.Add(outerDef);
                tr.AddNewlyCreatedDBObject(outerDef, true);
                var innerRef = new BlockReference(new Point3d(10, 0, 0), innerId);
                outerDef.AppendEntity(innerRef);
                tr.AddNewlyCreatedDBObject(innerRef, true);
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                outer = new BlockReference(new Point3d(100, 50, 0), outerId);
                ms.AppendEntity(outer);
                tr.AddNewlyCreatedDBObject(outer, true);
                tr.Commit();
            }
            // The line sits at (10,0) in OUTER, and OUTER is inserted at (100,50).
            var drawn = (Line)Assert.Single(outer.GetEntitiesInBlockRecursively(db));
            Assert.True(drawn.StartPoint.IsEqualTo(new Point3d(110, 50, 0)), drawn.StartPoint.ToString());
            Assert.True(drawn.EndPoint.IsEqualTo(new Point3d(111, 50, 0)), drawn.EndPoint.ToString());
        }

        [Fact]
        public void FacePointHeightLiesOnTheFacePlane()
        {
            // The plane z = x + 2y through (0,0,0), (10,0,10), (0,10,20).
            var face = new Face(new Point3d(0, 0, 0), new Point3d(10, 0, 10), new Point3d(0, 10, 20), new Point3d(0, 0, 0), true, true, true, true);
            Assert.Equal(8, Face3DExtenstions.GetPoint(face, new Point3d(2, 3, 0)).Z, 6);
            // A point due north of the first corner, and a face whose far edge runs north-south.
            Assert.Equal(10, face.getZ(new Point2d(0, 5)), 6);
            var turned = new Face(new Point3d(0, 0, 0), new Point3d(10, 0, 10), new Point3d(10, 10, 30), new Point3d(0, 0, 0), true, true, true, true);
            Assert.Equal(14, turned.getZ(new Point2d(6, 4)), 6);
        }

        [Fact]
        public void PolylineDividedByAPolylineGivesBothPartsAndKeepsTheDivider()
        {
            Database db = NewDocument().Database;
            var lot = new Polyline();
            lot.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            lot.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            lot.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
            lot.AddVertexAt(3, new Point2d(0, 10), 0, 0, 0);
            lot.Closed = true;
            var divider = new Polyline();
            divider.AddVertexAt(0, new Point2d(3, -1), 0, 0, 0);
            divider.AddVertexAt(1, new Point2d(3, 12.5), 0, 0, 0);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ms.AppendEntity(divider);
                tr.AddNewlyCreatedDBObject(divider, true);
                // The cut at x = 3 leaves a 3 by 10 part and a 7 by 10 part; the divider stays.
                List<Polyline> parts = lot.divideIntoTwo(divider, false);
                Assert.Equal(new[] { 30.0, 70.0 }, parts.Select(p => Math.Round(p.Area, 6)).OrderBy(a => a));
                Assert.False(divider.IsErased);
                tr.Commit();
            }
        }

        [Fact]
        public void LotAddedInTheLotPanelKeepsItsParcelData()
        {
            Database db = NewDocument().Database;
            var lot = new Polyline();
            lot.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            lot.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            lot.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
            lot.AddVertexAt(3, new Point2d(0, 10), 0, 0, 0);
            lot.Closed = true;
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                id = ms.AppendEntity(lot);
                tr.AddNewlyCreatedDBObject(lot, true);
                tr.Commit();
            }
            // The lot panel's Add writes the parcel xdata that the lot list and the area edits read.
            CYLAVIO.Views.Cadaster_Views.LSMQueriesHelper.AddLot(id, "Area m", "P1");
            Assert.Equal(("P1", "100", "Area m"), id.GetParcelNameAndPosition());
        }

        [Fact]
        public void BoundaryArcIsFollowedInTheNtsRing()
        {
            NewDocument();
            // A 10 x 10 square whose top side bulges out in a half circle of radius 5.
            var outline = new Polyline();
            outline.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            outline.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            outline.AddVertexAt(2, new Point2d(10, 10), 1, 0, 0);
            outline.AddVertexAt(3, new Point2d(0, 10), 0, 0, 0);
            outline.Closed = true;
            var area = new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(NTS_Extensions.ToNtsClosedRing(outline)));
            Assert.Equal(100 + Math.PI * 12.5, area.Area, 0);
        }

        [Fact]
        public void VertexMarkerIsAVisibleCircle()
        {
            Database db = NewDocument().Database;
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(4, 3), 0, 0, 0);
            Drawing.flashNodes(pl, "v:1");
            Circle marker = ModelSpace<Circle>(db).Single();
            Assert.Equal(new Point3d(4, 3, 0), marker.Center);
            Assert.True(marker.Radius > 0);
        }

        [Fact]
        public void HatchTakesAColourIndexTheHostAccepts()
        {
            Database db = NewDocument().Database;
            var square = new Polyline();
            foreach (var (x, y) in new[] { (0, 0), (5, 0), (5, 5), (0, 5) })
                square.AddVertexAt(square.NumberOfVertices, new Point2d(x, y), 0, 0, 0);
            square.Closed = true;
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                id = ms.AppendEntity(square);
                tr.AddNewlyCreatedDBObject(square, true);
                tr.Commit();
            }
            Drawing.createHatch(id, true);
            // The host's colour indexes run 0 (by block) to 256 (by layer).
            Assert.InRange(ModelSpace<Hatch>(db).Single().ColorIndex, 0, 256);
        }
    }
}
