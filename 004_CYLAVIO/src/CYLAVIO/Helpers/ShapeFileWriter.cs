/*
 * Writes a list of survey points to a point shapefile, with DBF attribute columns and a .prj
 * projection file. Old .shp, .shx, .dbf and .prj files are deleted first. Five DBF fields are then
 * defined. For each point, the writer's geometry and field values are set before each Write call.
 * The .prj text is written only after the writer is disposed.
 */
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using CYLAVIO.Models.PointGroup;
using System.IO;

namespace CYLAVIO.Helpers
{
    public static class ShapeFileWriter
    {
        public static void WriteCogoPointShapefile(string shapefilePath, List<CogoPoint> points, string wktProjection)
        {
            // A null or empty list throws here, before anything is deleted, so existing files at
            // the path are left as they were.
            if (points == null || points.Count == 0)
                throw new ArgumentException("No points to write.");

            // Remove old shapefile components
            string baseFile = Path.ChangeExtension(shapefilePath, null);
            // Passing null to ChangeExtension strips the extension, so "out\pts.shp" becomes
            // "out\pts". Every component is removed so no stale file from an earlier run sits
            // beside the new ones.
            DeleteFileIfExists(baseFile + ".shp");
            DeleteFileIfExists(baseFile + ".shx");
            DeleteFileIfExists(baseFile + ".dbf");
            DeleteFileIfExists(baseFile + ".prj");

            // GeometryFactory for creating points
            var geometryFactory = new GeometryFactory();

            // Define DBF fields
            var fields = new List<DbfField>();
            // The field objects are kept in their own variables because their values are
            // overwritten for every point, and each Write stores whatever they hold at that
            // moment.
            var jobField = new DbfCharacterField("Job", 50);
            var easting = new DbfFloatField("Easting");
            var northing = new DbfFloatField("Northing");
            var height = new DbfFloatField("Height");
            var commentField = new DbfCharacterField("Comment", 255);
            fields.Add(jobField);
            fields.Add(easting);
            fields.Add(northing);
            fields.Add(height);
            fields.Add(commentField);

            // Create shapefile writer options
            var options = new ShapefileWriterOptions(ShapeType.Point, fields.ToArray());
            var writer = Shapefile.OpenWrite(baseFile, options);
            try
            {
                foreach (var pt in points)
                {
                    // The Z ordinate carries Height, so each record is a 3D point, while the
                    // coordinates are also repeated as DBF columns.
                    var geometry = geometryFactory.CreatePoint(new CoordinateZ(pt.Easting, pt.Northing, pt.Height));
                    writer.Geometry = geometry;

                    // Write attributes to DBF
                    jobField.StringValue = pt.Job ?? "";
                    easting.NumericValue = pt.Easting;
                    northing.NumericValue = pt.Northing;
                    height.NumericValue = pt.Height;
                    commentField.StringValue = pt.Comment ?? "";
                    // This commits the current geometry and field values as one record, so they
                    // must all be set before this call.
                    writer.Write();
                }
            }
            finally
            {
                // Disposing in finally closes the files even if a record fails partway through the
                // loop.
                writer.Dispose();
            }

            // Write .prj file
            File.WriteAllText(baseFile + ".prj", wktProjection);
        }


        private static void DeleteFileIfExists(string filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
        }
    }
}
