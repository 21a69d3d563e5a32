// Tests of the rules the exchange and coordinate-system files of Singletons compute: the data
// tables kept in a drawing, and the affine fit that georeferences an image from datum points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Extensions;
using CYLAVIO.Models.DataModel;
using CYLAVIO.Models.Geodetic;
using LanlaZa.ApplicationServices;
using Newtonsoft.Json;
using Singletons;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Singletons
{
    [Collection("Console")]
    public class ExchangeRuleTests
    {
        [Fact]
        public void StoredTableDataNamesOnlyPermittedTypes()
        {
            var table = new SP_DataTable { Name = "T" };
            table.Fields.Add(new SP_Field { Name = "F", FieldType = FieldDataType.Integer });
            byte[] bytes = DrawingTableStore.TableJsonSerializer.SerializeTable(table);
            Assert.Equal("F", DrawingTableStore.TableJsonSerializer.DeserializeTable(bytes).Fields.Single().Name);

            string foreign = "{\"$type\":\"System.IO.FileInfo, mscorlib\",\"Name\":\"T\"}";
            var refused = Assert.Throws<JsonSerializationException>(() => DrawingTableStore.TableJsonSerializer.DeserializeTable(System.Text.Encoding.UTF8.GetBytes(foreign)));
            Assert.Equal("Type 'System.IO.FileInfo, mscorlib' is not permitted in stored table data.", refused.Message);
        }

        [Fact]
        public void AffineFitOfDatumPointsFindsTheTransform()
        {
            // Target = (2x - y + 100, 0.5x + 3y - 40).
            var points = new List<DatumPoint>();
            double[,] source = { { 0, 0 }, { 10, 0 }, { 0, 10 }, { 10, 10 }, { 5, 2 }, { 3, 7 } };
            for (int i = 0; i < 6; i++)
            {
                double x = source[i, 0], y = source[i, 1];
                points.Add(new DatumPoint(i + 1, x, y, 2 * x - y + 100, 0.5 * x + 3 * y - 40, true));
            }
            double[] p = GeometryHelpers.SolveLeastSquares(points);
            double[] expected = { 2, -1, 100, 0.5, 3, -40 };
            for (int i = 0; i < 6; i++) Assert.Equal(expected[i], p[i], 6);

            // Fewer than six active points give no fit.
            points[0].IsActive = false;
            Assert.Null(GeometryHelpers.SolveLeastSquares(points));

            // Source points are turned about the centre; the targets stay.
            DatumPoint turned = GeometryHelpers.RotateDatumPoints(Math.PI / 2, 10, 0, points)[0];
            Assert.Equal(10, turned.SourceX, 9);
            Assert.Equal(-10, turned.SourceY, 9);
            Assert.Equal(100, turned.TargetX);
        }

        [Fact]
        public void LoadedOsmFileGivesItsFeatures()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<osm><node id=\"1\" lat=\"45\" lon=\"7\"/><node id=\"2\" lat=\"45.1\" lon=\"7.1\"><tag k=\"amenity\" v=\"cafe\"/></node>"
                    + "<way id=\"9\"><nd ref=\"1\"/><nd ref=\"2\"/><tag k=\"highway\" v=\"track\"/></way></osm>");
                var data = EnhancedOsmToAutoCAD.LoadOsmData(file);
                Assert.Equal(new[] { 1L, 2L }, data.categorizedFeatures["highway"]["track"].Single().Nodes.Select(n => n.Id));
                // A tagged node stands at its own place.
                Assert.Equal(45.1, data.categorizedFeatures["amenity"]["cafe"].Single().Nodes.Single().Latitude);
            }
            finally { File.Delete(file); }
        }
    }
}
