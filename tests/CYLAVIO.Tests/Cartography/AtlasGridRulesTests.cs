// Tests of the rules the atlas and grid dialogs compute: the sheet counts over a boundary and the
// grid interval in degrees, minutes and seconds.
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Models.Carto;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Cartography
{
    [Collection("Console")]
    public class AtlasGridRulesTests
    {
        [Fact]
        public void SheetCountsSplitTheGridFromTheSheetsTheBoundaryTouches()
        {
            var db = new Database(true, true);
            HostApplicationServices.WorkingDatabase = db;
            var triangle = new Polyline();
            foreach (var p in new[] { new Point2d(0, 0), new Point2d(40, 0), new Point2d(0, 40) })
                triangle.AddVertexAt(triangle.NumberOfVertices, p, 0, 0, 0);
            triangle.Closed = true;
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                id = ms.AppendEntity(triangle);
                tr.AddNewlyCreatedDBObject(triangle, true);
                tr.Commit();
            }
            // A page of 10 x 10 at scale 1000 covers 10 x 10 units: a 4 x 4 grid over the extents,
            // of which the sheets inside or touching the triangle are counted for the map.
            int[] counts = Carto_fncntns.getSheetsOrthoganal(new TBLR(40, 0, 0, 40), 10, 10, 1000, id);
            Assert.Equal(16, counts[1]);
            // 10 cells have their centre inside; 3 more meet the hypotenuse at a corner.
            Assert.Equal(13, counts[0]);
        }

        [Fact]
        public void GridIntervalSplitsIntoWholeDegreesMinutesAndSeconds()
        {
            Assert.Equal((1, 30, 45), GridInputViewModel.DecimalConvert(1.5125 + 1e-9));
            Assert.Equal((0, 0, 36), GridInputViewModel.DecimalConvert(0.01 + 1e-9));
        }
    }
}
