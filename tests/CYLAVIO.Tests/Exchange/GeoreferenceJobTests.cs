// The image georeference (GRF_SP): OK stretches the image by the fit of its control points
// (GeometryHelpers.RunGeodeticTransform), through stretch_raster.py run by the python.exe beside
// the plug-in. The script's path is relative, so the job runs from the plug-in's folder.
using System;
using System.Collections.Generic;
using System.IO;
using CYLAVIO.Models.Geodetic;
using LanlaZa.ApplicationServices;
using OSGeo.GDAL;
using Singletons;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Exchange
{
    [Collection("Console")]
    public class GeoreferenceJobTests
    {
        [Fact]
        public void OkStretchesTheImageByTheFitOfItsControlPoints()
        {
            LANTERIX.GdalConfiguration.ConfigureGdal();
            Application.DocumentManager.Add("");
            string folder = Path.Combine(Path.GetTempPath(), "cylavio-grf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string source = Path.Combine(folder, "site.tif"), target = Path.Combine(folder, "site._georef.tif");
            Dataset image = Gdal.GetDriverByName("GTiff").Create(source, 3, 2, 1, DataType.GDT_Float32, null);
            image.GetRasterBand(1).WriteRaster(0, 0, 3, 2, new float[] { 1, 2, 3, 4, 5, 6 }, 3, 2, 0, 0);
            image.Dispose();
            // A quarter turn at twice the size: (x, y) goes to (100 - 2y, 50 + 2x).
            var points = new List<DatumPoint>();
            foreach (var (x, y) in new[] { (0, 0), (3, 0), (0, 2), (3, 2), (1, 1), (2, 5) })
                points.Add(new DatumPoint(points.Count + 1, x, y, 100 - 2 * y, 50 + 2 * x, true));
            string workingFolder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(GeometryHelpers).Assembly.Location);
            try
            {
                var (stretched, p) = GeometryHelpers.RunGeodeticTransform(source, target, null, points);

                Assert.True(stretched);
                Assert.Equal(-2, p[1], 6);
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
            }
            // The turned image, north up over the turned image's bounds, a unit a pixel.
            Dataset result = Gdal.Open(target, Access.GA_ReadOnly);
            var geoTransform = new double[6];
            result.GetGeoTransform(geoTransform);
            var pixels = new float[6];
            result.GetRasterBand(1).ReadRaster(0, 0, 2, 3, pixels, 2, 3, 0, 0);
            Assert.Equal((2, 3), (result.RasterXSize, result.RasterYSize));
            result.Dispose();
            Assert.Equal(new[] { 100.0, 1, 0, 53, 0, -1 }, Array.ConvertAll(geoTransform, v => Math.Round(v, 6)));
            Assert.Equal(new float[] { 3, 6, 2, 5, 1, 4 }, pixels);
        }
    }
}
