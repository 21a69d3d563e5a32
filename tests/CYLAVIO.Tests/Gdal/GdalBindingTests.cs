using System;
using System.IO;
using OSGeo.GDAL;
using OSGeo.OGR;
using Xunit;

namespace CYLAVIO.Tests.Gdal
{
    /// <summary>The OSGeo stand-in hands its work to GDAL: what GDAL writes must read back.</summary>
    public class GdalBindingTests
    {
        static GdalBindingTests()
        {
            LANTERIX.GdalConfiguration.ConfigureGdal();
            LANTERIX.GdalConfiguration.ConfigureOgr();
        }

        /// <summary>Writes a one-band Float32 GeoTIFF with the given geotransform.</summary>
        internal static void WriteGeoTiff(string path, int width, int height, double[] geoTransform, float[] values)
        {
            LANTERIX.GdalConfiguration.ConfigureGdal();
            Dataset dataset = OSGeo.GDAL.Gdal.GetDriverByName("GTiff").Create(path, width, height, 1, DataType.GDT_Float32, null);
            dataset.SetGeoTransform(geoTransform);
            dataset.GetRasterBand(1).WriteRaster(0, 0, width, height, values, width, height, 0, 0);
            dataset.Dispose();
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cylavio-gdal-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void GeoTiffWrittenThroughGdalReadsBackWithItsGeoTransformAndValues()
        {
            string folder = NewFolder();
            string path = Path.Combine(folder, "small.tif");
            WriteGeoTiff(path, 3, 2, new double[] { 500000, 10, 0, 4200000, 0, -10 }, new float[] { 1, 2, 3, 4, 5, 6.5f });

            Dataset dataset = OSGeo.GDAL.Gdal.Open(path, Access.GA_ReadOnly);
            double[] geoTransform = new double[6];
            dataset.GetGeoTransform(geoTransform);
            Band band = dataset.GetRasterBand(1);
            double[] row = new double[3];
            band.ReadRaster(0, 1, 3, 1, row, 3, 1, 0, 0);
            double[] minMax = new double[2];
            band.ComputeRasterMinMax(minMax, 0);

            Assert.Equal(new double[] { 500000, 10, 0, 4200000, 0, -10 }, geoTransform);
            Assert.Equal(3, dataset.RasterXSize);
            Assert.Equal(2, dataset.RasterYSize);
            Assert.Equal(DataType.GDT_Float32, band.DataType);
            Assert.Equal(new double[] { 4, 5, 6.5 }, row);
            Assert.Equal(new double[] { 1, 6.5 }, minMax);
            dataset.Dispose();
            Assert.Null(OSGeo.GDAL.Gdal.Open(Path.Combine(folder, "missing.tif"), Access.GA_ReadOnly));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ShapefileFeaturesAndGeometryOperationsComeFromOgr()
        {
            string folder = NewFolder();
            string path = Path.Combine(folder, "lines.shp");
            DataSource source = Ogr.GetDriverByName("ESRI Shapefile").CreateDataSource(path, null);
            Layer layer = source.CreateLayer("lines", null, wkbGeometryType.wkbLineString, null);
            layer.CreateField(new FieldDefn("Elev", FieldType.OFTReal), 1);
            Geometry line = new Geometry(wkbGeometryType.wkbLineString);
            line.AddPoint_2D(-5, 5);
            line.AddPoint_2D(15, 5);
            Geometry square = new Geometry(wkbGeometryType.wkbPolygon);
            Geometry ring = new Geometry(wkbGeometryType.wkbLinearRing);
            foreach (double[] corner in new[] { new double[] { 0, 0 }, new double[] { 10, 0 }, new double[] { 10, 10 }, new double[] { 0, 10 }, new double[] { 0, 0 } })
            {
                ring.AddPoint_2D(corner[0], corner[1]);
            }
            square.AddGeometry(ring);
            Feature feature = new Feature(layer.GetLayerDefn());
            feature.SetGeometry(line.Intersection(square));
            feature.SetField("Elev", 42.5);
            layer.CreateFeature(feature);
            feature.Dispose();
            source.Dispose();

            NetTopologySuite.Features.Feature read = Assert.Single(NetTopologySuite.IO.Esri.Shapefile.ReadAllFeatures(path));
            NetTopologySuite.Geometries.Coordinate[] clipped = read.Geometry.Coordinates;

            Assert.Equal(42.5, Convert.ToDouble(read.Attributes["Elev"]));
            Assert.Equal(2, clipped.Length);
            Assert.Equal(0, Math.Min(clipped[0].X, clipped[1].X));
            Assert.Equal(10, Math.Max(clipped[0].X, clipped[1].X));
            Geometry inside = new Geometry(wkbGeometryType.wkbPoint);
            inside.AddPoint_2D(3, 3);
            Assert.True(square.Contains(inside));
            Directory.Delete(folder, true);
        }
    }
}
