/*
 * Turns a list of 3D points into a GeoTIFF grid and warps rasters, all through GDAL.
 * CreatePointGrid finds the bounding extents of the points and copies them into an in-memory OGR
 * point layer. It then exposes that data source as a GDAL dataset and grids it with averaging over
 * those extents. MosaicRasters opens two rasters and hands them to CopyGeoTransformedRasters. That
 * method builds warp arguments from the source geotransform, using FormatWorldFile for an extent
 * string, and warps each dataset to a path in the current directory.
 */
using System.Collections.Generic;
using System.IO;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal partial class ContourImporter
    {
        public static void CreatePointGrid(string outputPath, List<Teigha.Geometry.Point3d> points, double cellSize)
        {
            // Starting the extents at the first point means AddPoint only grows them from real
            // data. With an empty list the default extents are kept and no point is added.
            Teigha.DatabaseServices.Extents3d extents = points.Count > 0 ? new Teigha.DatabaseServices.Extents3d(points[0], points[0]) : new Teigha.DatabaseServices.Extents3d();
            foreach (Teigha.Geometry.Point3d point in points)
            {
                extents.AddPoint(point);
            }

            // Size of the bounding box in drawing units. For example, points spanning X 100 to 255
            // and Y 40 to 90 give a width of 155 and a height of 50.
            double height = extents.MaxPoint.Y - extents.MinPoint.Y;
            double width = extents.MaxPoint.X - extents.MinPoint.X;

            string dataSourceName = Directory.GetCurrentDirectory();
            // The casts truncate. With cellSize 10, a width of 155 gives 15 columns, so each
            // output cell is 155 / 15 ≈ 10.33 wide, because -txe pins the grid to the full
            // extents.
            int rowCount = (int)(height / cellSize);
            int columnCount = (int)(width / cellSize);
            double minX = extents.MinPoint.X;
            double minY = extents.MinPoint.Y;
            double maxX = extents.MaxPoint.X;
            double maxY = extents.MaxPoint.Y;
            // Arguments are passed in the gdal_grid command-line form; -outsize takes width then
            // height, here given as columnCount then rowCount.
            string[] gridArguments = { "-of",
                "GTiff",
                "-a",
                "avg",
                "-outsize",
                columnCount.ToString(),
                rowCount.ToString(),
                "-txe",
                minX.ToString(),
                maxX.ToString(),
                "-tye",
                minY.ToString(),
                maxY.ToString()
            };
            // No -zfield is given, so gdal_grid grids the Z coordinate of each point geometry. The
            // avg algorithm averages the points found around each grid node.
            OSGeo.GDAL.GDALGridOptions gridOptions = new OSGeo.GDAL.GDALGridOptions(gridArguments);
            OSGeo.OGR.Driver memoryDriver = OSGeo.OGR.Ogr.GetDriverByName("Memory");
            OSGeo.OGR.DataSource dataSource = memoryDriver.CreateDataSource(dataSourceName, null);
            // If a LIDAR_POINTS layer already exists, every layer is removed. Deleting index 0 on
            // each pass works because the remaining layers shift down.
            OSGeo.OGR.Layer existingLayer = dataSource.GetLayerByName("LIDAR_POINTS");
            if (existingLayer != null)
            {
                int layerCount = dataSource.GetLayerCount();
                for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
                {
                    int deleteResult = dataSource.DeleteLayer(0);
                }
            }

            // The result code from CreateField is stored in a local and not read afterwards.
            OSGeo.OGR.Layer pointLayer = dataSource.CreateLayer("LIDAR_POINTS", null, OSGeo.OGR.wkbGeometryType.wkbPoint, null);
            OSGeo.OGR.FieldDefn dataField = new OSGeo.OGR.FieldDefn("DATA", OSGeo.OGR.FieldType.OFTReal);
            int createFieldResult = pointLayer.CreateField(dataField, 1);
            for (int pointIndex = 0; pointIndex < points.Count; pointIndex += 1)
            {
                // The feature is disposed in the finally block, so its native handle is released
                // even if building the geometry throws.
                OSGeo.OGR.Feature feature = new OSGeo.OGR.Feature(pointLayer.GetLayerDefn());
                try
                {
                    OSGeo.OGR.Geometry geometry = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPoint);
                    geometry.SetPoint(0, points[pointIndex].X, points[pointIndex].Y, points[pointIndex].Z);
                    int setGeometryResult = feature.SetGeometry(geometry);
                    int createFeatureResult = pointLayer.CreateFeature(feature);
                }
                finally
                {
                    if (feature != null)
                    {
                        feature.Dispose();
                    }
                }
            }

            System.Runtime.InteropServices.HandleRef dataSourceHandle = OSGeo.OGR.DataSource.getCPtr(dataSource);
            // The OGR data source pointer is wrapped as a GDAL Dataset so gdal_grid can read the
            // point layer. False marks the wrapper as not owning the native object.
            OSGeo.GDAL.Dataset pointDataset = new OSGeo.GDAL.Dataset(dataSourceHandle.Handle, false, null);

            pointLayer.Dispose();

            // Writes the grid to outputPath as a GeoTIFF and returns it as an open dataset.
            OSGeo.GDAL.Dataset gridDataset = OSGeo.GDAL.Gdal.wrapper_GDALGrid(outputPath, pointDataset, gridOptions, null, string.Empty);
            OSGeo.GDAL.Band gridBand = gridDataset.GetRasterBand(1);

            pointLayer.Dispose();
            pointDataset.Dispose();
            gridDataset.Dispose();
        }

        public static void MosaicRasters(string inputPath, string outputPath)
        {
            Editor editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

            OSGeo.GDAL.Dataset inputDataset = OSGeo.GDAL.Gdal.Open(inputPath, OSGeo.GDAL.Access.GA_ReadOnly);
            // The input raster is opened read-only and the output raster for update.
            OSGeo.GDAL.Dataset outputDataset = OSGeo.GDAL.Gdal.Open(outputPath, OSGeo.GDAL.Access.GA_Update);

            string currentDirectory = Directory.GetCurrentDirectory();
            // Both warp paths join the current directory with the input file's name minus its
            // extension.
            string sourceWarpPath = Path.Combine(currentDirectory, Path.GetFileNameWithoutExtension(inputPath));
            string targetWarpPath = Path.Combine(currentDirectory, Path.GetFileNameWithoutExtension(inputPath));
            CopyGeoTransformedRasters(inputDataset, outputDataset, sourceWarpPath, targetWarpPath);
            inputDataset.Dispose();
            outputDataset.Dispose();
        }

        private static void CopyGeoTransformedRasters(OSGeo.GDAL.Dataset source, OSGeo.GDAL.Dataset target, string sourceDestination, string targetDestination)
        {
            double[] geoTransform = new double[6];
            // In the GDAL geotransform, [0] and [3] are the top-left X and Y, [1] is the pixel
            // width and [5] is the pixel height.
            source.GetGeoTransform(geoTransform);
            string[] warpArguments = new string[] {
                    "-s_srs",
                    source.GetProjectionRef(),
                    "-t_srs",
                    FormatWorldFile(source),
                    "-te",
                    geoTransform[0].ToString(),
                    geoTransform[3].ToString(),
                    "-r",
                    "near"
            };
            OSGeo.GDAL.Dataset warpedSource = OSGeo.GDAL.Gdal.Warp(sourceDestination, new[] { source }, new OSGeo.GDAL.GDALWarpAppOptions(warpArguments), null, null);
            OSGeo.GDAL.Dataset warpedTarget = OSGeo.GDAL.Gdal.Warp(targetDestination, new[] { target }, new OSGeo.GDAL.GDALWarpAppOptions(warpArguments), null, null);
        }

        private static string FormatWorldFile(OSGeo.GDAL.Dataset dataset)
        {
            double[] geoTransform = new double[6];
            dataset.GetGeoTransform(geoTransform);
            double minX = geoTransform[0];
            // Example: origin X 1000, pixel width 2 and 500 columns give maxX 2000. Origin Y 5000,
            // pixel height -2 and 300 rows give minY 4400.
            double maxX = geoTransform[0] + (geoTransform[1] * dataset.RasterXSize);
            double minY = geoTransform[3] + (geoTransform[5] * dataset.RasterYSize);
            double maxY = geoTransform[3];
            // Returns one string that starts with "-te", followed by the extents in the order
            // minX, minY, maxX, maxY.
            return string.Format("-te {0} {1} {2} {3}", minX, minY, maxX, maxY);
        }
    }
}
