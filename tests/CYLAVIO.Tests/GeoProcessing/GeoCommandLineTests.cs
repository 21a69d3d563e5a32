using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using FreeImageAPI;
using Newtonsoft.Json.Linq;
using OSGeo.GDAL;
using OSGeo.OGR;
using Xunit;
using ShpFeature = NetTopologySuite.Features.Feature;

namespace CYLAVIO.Tests.GeoProcessing
{
    /// <summary>
    /// Each switch of GeoProcessing.exe, run under Mono in a folder of its own (TMPDIR, where the
    /// jobs write), on data the test makes; then the rules those jobs rest on.
    /// </summary>
    public class GeoCommandLineTests
    {
        private static readonly Type Program = Type.GetType("GeoProcessing.GeoCommandLine, GeoProcessing", true);

        // A 4 x 3 raster of 5 m cells from (1000, 2000) down, valued 1..12 row by row.
        private static readonly double[] GeoTransform = { 1000, 5, 0, 2000, 0, -5 };
        private static readonly float[] Values = Enumerable.Range(1, 12).Select(v => (float)v).ToArray();

        static GeoCommandLineTests()
        {
            LANTERIX.GdalConfiguration.ConfigureGdal();
            LANTERIX.GdalConfiguration.ConfigureOgr();
        }

        /// <summary>Writes a one-band Float32 GeoTIFF with the given geotransform.</summary>
        internal static void WriteGeoTiff(string path, int width, int height, double[] geoTransform, float[] values)
        {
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

        /// <summary>Runs the program with the two unused leading arguments and returns its output.</summary>
        private static string Run(string folder, params string[] args)
        {
            string arguments = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeoProcessing.exe") + "\" a b " + string.Join(" ", args.Select(a => "\"" + a + "\""));
            ProcessStartInfo start = new ProcessStartInfo("mono", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = folder,
            };
            start.EnvironmentVariables["TMPDIR"] = folder;
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private static string SmallRaster(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            WriteGeoTiff(path, 4, 3, GeoTransform, Values);
            return path;
        }

        private static string PointsFile(string folder)
        {
            // A 11 x 11 lattice, 10 m apart, on the plane z = 100 + x/10 + y/100 (local x, y).
            List<string> lines = new List<string>();
            for (int i = 0; i <= 10; i++)
            {
                for (int j = 0; j <= 10; j++)
                {
                    lines.Add((1000 + i * 10) + "," + (2000 + j * 10) + "," + (100 + i + j * 0.1).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            string path = Path.Combine(folder, "points.csv");
            File.WriteAllLines(path, lines);
            return path;
        }

        private static List<ShpFeature> ReadFeatures(string path)
        {
            return NetTopologySuite.IO.Esri.Shapefile.ReadAllFeatures(path).ToList();
        }

        private static double Field(ShpFeature feature, string name) => Convert.ToDouble(feature.Attributes[name]);

        private static object Call(string method, params object[] args)
        {
            MethodInfo info = Program.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            return info.Invoke(null, args);
        }

        [Fact]
        public void TwoArgumentsPrintHelpAndVersionPrintsGdalsVersion()
        {
            string folder = NewFolder();
            Assert.Equal("help", Run(folder).Trim());
            Assert.StartsWith("GDAL 3.", Run(folder, "--version"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GetattrPrintsTheRastersExtentCellSizeAndValueRange()
        {
            string folder = NewFolder();
            JObject json = JObject.Parse(Run(folder, "-getattr", SmallRaster(folder, "dem.tif")));
            Assert.Equal("1000   1985", (string)json["Left Bottom"]);
            Assert.Equal("1020   2000", (string)json["Right Top"]);
            Assert.Equal(4, (int)json["Resolution_X"]);
            Assert.Equal(3, (int)json["Resolution_Y"]);
            Assert.Equal(5.0, (double)json["Cell Size_Y"]);
            Assert.Equal(1.0, (double)json["MinValue"]);
            Assert.Equal(12.0, (double)json["MaxValue"]);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FlattengrassResamplesToThePixelSizeAndChecksItsArguments()
        {
            string folder = NewFolder();
            string raster = SmallRaster(folder, "dem.tif");
            string output = Run(folder, "-get_flattengrass", raster, "10", "10");
            string result = Path.Combine(folder, "dem_Gui2.tif");
            // The worker's completion line can race the program's exit; the work method's own line can't.
            Assert.Contains("塌陷圖處理完成=" + result, output);
            Assert.Contains("100", output.Split('\n').Select(l => l.Trim()));
            Dataset dataset = OSGeo.GDAL.Gdal.Open(result, Access.GA_ReadOnly);
            double[] geoTransform = new double[6];
            dataset.GetGeoTransform(geoTransform);
            Assert.Equal(new[] { 1000.0, 10, 0, 2000, 0, -10 }, geoTransform);
            Assert.Equal(2, dataset.RasterXSize);
            dataset.Dispose();
            Assert.Equal("錯誤: 請輸入有效的數字。", Run(folder, "-get_flattengrass", raster, "x", "10").Trim());
            Assert.Equal("錯誤: 請提供有效的輸入通道。", Run(folder, "-get_flattengrass", raster, "10").Trim());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GridInterpolatesThePointsHeightsOverTheirExtent()
        {
            string folder = NewFolder();
            Run(folder, "-grid", PointsFile(folder), "5", "grid.tif");
            Dataset grid = OSGeo.GDAL.Gdal.Open(Path.Combine(folder, "grid.tif"), Access.GA_ReadOnly);
            double[] minMax = new double[2];
            grid.GetRasterBand(1).ComputeRasterMinMax(minMax, 0);
            Assert.Equal(20, grid.RasterXSize);
            Assert.Equal(20, grid.RasterYSize);
            // Inverse-distance weighting stays inside the heights' range, 100..111, and spans most of it.
            Assert.InRange(minMax[0], 100.0, 102.0);
            Assert.InRange(minMax[1], 109.0, 111.0);
            grid.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GetContourDrawsContoursInsideThePointsHull()
        {
            string folder = NewFolder();
            Run(folder, "-get_contour", PointsFile(folder));
            List<ShpFeature> contours = ReadFeatures(Path.Combine(folder, "test.shp"));
            Assert.True(contours.Select(f => Field(f, "Elev")).Distinct().Count() >= 8);
            // The uncut contours are kept in con.shp, whose data source is closed so it reads back.
            Assert.True(ReadFeatures(Path.Combine(folder, "con.shp")).Count >= contours.Count);
            foreach (ShpFeature contour in contours)
            {
                Assert.InRange(Field(contour, "Elev"), 100.0, 111.0);
                foreach (NetTopologySuite.Geometries.Coordinate point in contour.Geometry.Coordinates)
                {
                    Assert.InRange(point.X, 1000.0 - 1e-6, 1100.0 + 1e-6);
                    Assert.InRange(point.Y, 2000.0 - 1e-6, 2100.0 + 1e-6);
                }
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WarpWritesOnePointPerPixelCornerInsideThePolygon()
        {
            string folder = NewFolder();
            string raster = SmallRaster(folder, "dem.tif");
            Run(folder, "-warp", raster, "999_2001;1011_2001;1011_1989;999_1989");
            List<ShpFeature> points = ReadFeatures(Path.Combine(folder, "my_points.shp"));
            Assert.Equal(new double[] { 1, 2, 3, 5, 6, 7, 9, 10, 11 }, points.Select(p => Field(p, "Z")).OrderBy(z => z));
            // The main thread waits for the worker's completion line before the program ends (a
            // loop without a pause let it end first in about one run of five).
            for (int run = 0; run < 12; run++)
            {
                Assert.Contains("Done!. Result = done", Run(folder, "-warp", raster, ""));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ArDrawsTheGivenLevelsAndKeepsThePartsInsideThePolygon()
        {
            string folder = NewFolder();
            string raster = Path.Combine(folder, "slope.tif");
            // Value = column index, so level 1.5 runs at x = 1010 and level 2.5 at x = 1015.
            WriteGeoTiff(raster, 5, 5, GeoTransform, Enumerable.Range(0, 25).Select(i => (float)(i % 5)).ToArray());
            Run(folder, "-ar", raster, "1.5;2.5", "999_2001;1012_2001;1012_1974;999_1974");
            List<ShpFeature> contours = ReadFeatures(Path.Combine(folder, "my_con.shp"));
            Assert.Equal(1.5, Field(Assert.Single(contours), "Elev"));
            Assert.Equal(1010.0, contours[0].Geometry.Coordinates[0].X, 3);
            // All the lines, uncut, stay in my_points.shp, whose data source is closed so it reads back.
            Assert.Equal(new[] { 1.5, 2.5 }, ReadFeatures(Path.Combine(folder, "my_points.shp")).Select(f => Field(f, "Elev")).OrderBy(z => z));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GetContour2MergesTheFoldersRastersAndSavesTheGeoTransform()
        {
            string folder = NewFolder();
            string tiles = Path.Combine(folder, "tiles");
            Directory.CreateDirectory(tiles);
            SmallRaster(tiles, "a.tif");
            WriteGeoTiff(Path.Combine(tiles, "b.tif"), 4, 3, new double[] { 1020, 5, 0, 2000, 0, -5 }, Values.Select(v => v + 100).ToArray());
            string merged = Path.Combine(folder, "merged.tif");
            Run(folder, "-get_contour2", tiles, merged);
            Dataset dataset = OSGeo.GDAL.Gdal.Open(merged, Access.GA_ReadOnly);
            double[] row = new double[8];
            dataset.GetRasterBand(1).ReadRaster(0, 1, 8, 1, row, 8, 1, 0, 0);
            Assert.Equal(new double[] { 5, 6, 7, 8, 105, 106, 107, 108 }, row);
            dataset.Dispose();
            Assert.Equal(new[] { "1000", "2000", "0", "5", "0", "-5" }, File.ReadAllLines(Path.ChangeExtension(merged, "json")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ClipCutsTheExtentAndWritesItsWorldFile()
        {
            string folder = NewFolder();
            string raster = SmallRaster(folder, "dem.tif");
            // A standard world file: lines 5 and 6 hold the centre of the upper-left pixel.
            File.WriteAllLines(Path.Combine(folder, "dem.tfw"), new[] { "5", "0", "0", "-5", "1002.5", "1997.5" });
            string clipped = Path.Combine(folder, "cut.tif");
            Assert.Contains("Output: " + clipped, Run(folder, "-clip", raster, clipped, "1005", "1985", "1015", "1995"));
            Dataset dataset = OSGeo.GDAL.Gdal.Open(clipped, Access.GA_ReadOnly);
            double[] values = new double[4];
            dataset.GetRasterBand(1).ReadRaster(0, 0, 2, 2, values, 2, 2, 0, 0);
            Assert.Equal(new double[] { 6, 7, 10, 11 }, values);
            dataset.Dispose();
            Assert.Equal(new[] { "5.0000000000", "0", "0", "-5.0000000000", "1007.5000000000", "1992.5000000000" }, File.ReadAllLines(Path.Combine(folder, "cut.tfw")));
            // The whole image, edge to edge, lies inside the image.
            string whole = Path.Combine(folder, "whole.tif");
            Assert.Contains("Output: " + whole, Run(folder, "-clip", raster, whole, "1000", "1985", "1020", "2000"));
            Assert.Equal(new[] { "1002.5000000000", "1997.5000000000" }, File.ReadAllLines(Path.Combine(folder, "whole.tfw")).Skip(4));
            // A world file of fewer than six numbers, or none, is not read, and nothing is cut.
            File.WriteAllLines(Path.Combine(folder, "dem.tfw"), new[] { "5", "0", "0", "-5", "1002.5" });
            Assert.Contains("世界檔案內容不足", Run(folder, "-clip", raster, Path.Combine(folder, "short.tif"), "1005", "1985", "1015", "1995"));
            Assert.Contains("缺少世界檔案", Run(folder, "-clip", Path.Combine(folder, "none.tif"), Path.Combine(folder, "none2.tif"), "1005", "1985", "1015", "1995"));
            Assert.False(File.Exists(Path.Combine(folder, "short.tif")) || File.Exists(Path.Combine(folder, "none2.tif")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PngWarpsTheBitmapByTheAffineAndKeepsItsResolution()
        {
            string folder = NewFolder();
            string input = Path.Combine(folder, "in.bmp");
            FIBITMAP bitmap = FreeImage.Allocate(4, 3, 24);
            for (uint y = 0; y < 3; y++)
            {
                for (uint x = 0; x < 4; x++)
                {
                    RGBQUAD color = new RGBQUAD { rgbRed = (byte)(x * 60), rgbGreen = (byte)(y * 100), rgbBlue = 7 };
                    FreeImage.SetPixelColor(bitmap, x, y, ref color);
                }
            }
            FreeImage.SetResolutionX(bitmap, 300);
            FreeImage.SetResolutionY(bitmap, 300);
            FreeImage.Save(FREE_IMAGE_FORMAT.FIF_BMP, bitmap, input, FREE_IMAGE_SAVE_FLAGS.DEFAULT);
            FreeImage.Unload(bitmap);

            string output = Path.Combine(folder, "out.bmp");
            Assert.Equal("1", Run(folder, "-png", input, output, "2,0,0,0,2,0").Trim());
            FIBITMAP warped = FreeImage.Load(FREE_IMAGE_FORMAT.FIF_BMP, output, FREE_IMAGE_LOAD_FLAGS.DEFAULT);
            FreeImage.GetPixelColor(warped, 7, 5, out RGBQUAD corner);
            Assert.Equal(8u, FreeImage.GetWidth(warped));
            Assert.Equal(6u, FreeImage.GetHeight(warped));
            Assert.Equal(300u, FreeImage.GetResolutionX(warped));
            Assert.Equal(new byte[] { 180, 200, 7 }, new[] { corner.rgbRed, corner.rgbGreen, corner.rgbBlue });
            FreeImage.Unload(warped);

            // A quarter turn moves every pixel: none is lost and no white edge is added.
            Assert.Equal("1", Run(folder, "-png", input, output, "0,-1,0,1,0,0").Trim());
            warped = FreeImage.Load(FREE_IMAGE_FORMAT.FIF_BMP, output, FREE_IMAGE_LOAD_FLAGS.DEFAULT);
            List<int> turned = new List<int>();
            for (uint y = 0; y < FreeImage.GetHeight(warped); y++)
            {
                for (uint x = 0; x < FreeImage.GetWidth(warped); x++)
                {
                    FreeImage.GetPixelColor(warped, x, y, out RGBQUAD color);
                    turned.Add(color.rgbRed * 1000 + color.rgbGreen);
                }
            }
            FreeImage.Unload(warped);
            Assert.Equal(Enumerable.Range(0, 12).Select(i => i % 4 * 60 * 1000 + i / 4 * 100).OrderBy(c => c), turned.OrderBy(c => c));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ContourLevelsAreMultiplesOfTheIntervalStrictlyAboveTheRoundedMinimum()
        {
            Assert.Equal(new List<double> { 20, 30, 40, 50 }, (List<double>)Call("GenerateContourLevels", 12.3, 57.8, 10.0, 0.0));
            Assert.Equal(new List<double> { 20, 30 }, (List<double>)Call("GenerateContourLevels", 10.0, 30.0, 10.0, 0.0));
        }
    }
}
