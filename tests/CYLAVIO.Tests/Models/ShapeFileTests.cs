// Tests of the shapefile model: records written through ShapeFile read back the same.
using System.IO;
using CYLAVIO.Models.ArcShapeFile;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class ShapeFileTests
    {
        [Fact]
        public void PolygonRecordsAndValuesRoundTrip()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "lots.shp");
            try
            {
                using (var shp = new ShapeFile())
                {
                    shp.Open(path, eShapeType.PolygonZ);
                    shp.Fields.Add("NAME", eFieldType.shpText);
                    shp.Fields.Add("AREA", eFieldType.shpDouble);
                    shp.WriteFieldDefinitions();
                    // an open ring: the writer closes it
                    shp.Vertices.AddVertex(0, 0, 5);
                    shp.Vertices.AddVertex(0, 10, 5);
                    shp.Vertices.AddVertex(10, 10, 6);
                    shp.Vertices.AddVertex(10, 0, 6);
                    shp.Fields["NAME"].Value = "A1";
                    shp.Fields["AREA"].Value = 100.25;
                    shp.WriteRecord();
                    shp.Vertices.AddVertex(20, 0, 1);
                    shp.Vertices.AddVertex(20, 5, 1);
                    shp.Vertices.AddVertex(25, 0, 1);
                    shp.Vertices.AddVertex(20, 0, 1);
                    shp.Fields["NAME"].Value = "B2";
                    shp.WriteRecord();
                    shp.WriteProjection("PROJCS[\"x\"]");
                }
                Assert.Equal("PROJCS[\"x\"]", File.ReadAllText(Path.Combine(dir, "lots.prj")));

                using (var shp = new ShapeFile())
                {
                    shp.Open(path, eShapeType.PolygonZ);
                    Assert.Equal(2, shp.RecordCount);
                    shp.GoTo(1);
                    Assert.Single(shp.Parts);
                    Assert.Equal(5, shp.Vertices.Count);
                    Assert.Equal(shp.Vertices[0].X, shp.Vertices[4].X);
                    Assert.Equal(10, shp.Vertices.XMax);
                    Assert.Equal(6, shp.Vertices.ZMax);
                    Assert.Equal("A1", shp.Fields["NAME"].Value);
                    Assert.Equal(100.25, (double)shp.Fields["AREA"].Value, 6);
                    shp.GoTo(2);
                    Assert.Equal(4, shp.Vertices.Count);
                    Assert.Equal(25, shp.Vertices.XMax);
                    Assert.Equal("B2", shp.Fields["NAME"].Value);
                    Assert.Null(shp.Fields["AREA"].Value);
                }
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
