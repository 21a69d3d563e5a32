/*
 * Writes a six-line world file next to an image file, georeferencing it from the first raster
 * image in model space whose source file name matches. It opens a transaction on the active
 * drawing, finds the image, derives per-pixel steps and the top-left pixel centre from the image's
 * orientation vectors, and writes them in invariant culture. GetExtension picks the world file
 * extension from the image extension. Results and the not-found case are reported on the command
 * line.
 */
#nullable disable
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Helpers
{
    public static class WorldFileGenerator
    {

        /// <summary>
        /// Create the world file to a specific image uses that for the raster image.
        /// </summary>
        /// <param name="imageFilePath">The image file path.</param>
        public static void CreateWorldFileForImage(string imageFilePath)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            // The finally block disposes the transaction on every path, including the early return
            // and any exception; it is committed only after the file has been written.
            var transaction = db.TransactionManager.StartTransaction();
            try
            {
                var ms = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db),
                    OpenMode.ForRead);
                // Loop through all the objects in the drawing
                RasterImage rasterImage = null;
                foreach (var id in ms)
                {
                    // Only raster images whose source file matches the requested image are of interest

                    if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(RasterImage))) == false)
                        continue;
                    var acRasObj = transaction.GetObject(id, OpenMode.ForRead) as RasterImage;
                    // These subtypes pass the class check above but are skipped, so only plain
                    // raster images are matched.
                    if (acRasObj == null || acRasObj is RasterImageRefCounted || acRasObj is OleFrame)
                        continue;
                    var imageDefinition = transaction.GetObject(acRasObj.ImageDefId, OpenMode.ForRead) as RasterImageDef;
                    if (imageDefinition == null)
                        continue;
                    if (imageDefinition.SourceFileName == "")
                        continue;
                    // GetFileName returns an empty string when the stored path ends in a directory
                    // separator, so such definitions cannot match.
                    if (System.IO.Path.GetFileName(imageDefinition.SourceFileName) == "")
                        continue;
                    // Only file names are compared, not folders, ignoring case.
                    // The first matching image in model space wins.
                    if (string.Equals(System.IO.Path.GetFileName(imageDefinition.SourceFileName), System.IO.Path.GetFileName(imageFilePath), StringComparison.OrdinalIgnoreCase))
                    {
                        rasterImage = acRasObj;
                        break;
                    }

                }

                // The early return leaves without committing or writing anything; the finally
                // block still disposes the transaction.
                if (rasterImage == null)
                {
                    ed.WriteMessage(Application.StringResource(
                        (Int16)ResourceStringId.FileRasterImageNotFound, imageFilePath));
                    return;
                }

                var rei = transaction.GetObject(rasterImage.ImageDefId, OpenMode.ForRead) as RasterImageDef;
                var coord = rasterImage.Orientation;
                var col0Vec = coord.Xaxis;
                var col1Vec = coord.Yaxis;
                var origin = coord.Origin;
                var imageWidth = rasterImage.ImageWidth;
                var imageHeight = rasterImage.ImageHeight;
                // The X axis vector spans the whole image width, so dividing by the pixel count
                // gives one column step; for example, an X axis of (200, 0) on a 100-pixel-wide
                // image gives 2.
                var pixeSizeX = col0Vec.X / imageWidth;
                var pixeSizeY = col0Vec.Y / imageWidth;
                // The Y axis vector is negated so that rows step away from the far edge along Y,
                // matching a top-down row order.
                var rotationX = -col1Vec.X / imageHeight;
                var rotationY = -col1Vec.Y / imageHeight;
                // Moves from the origin by half a column and by all but half a row, reaching the
                // centre of the top-left pixel; with height 50 and a Y axis of (0, 100), the row
                // factor 49.5 / 50 moves it 99 units.
                var topLeft = origin + (col0Vec * (0.5 / imageWidth)) + (col1Vec * ((imageHeight - 0.5) / imageHeight));
                var easting = topLeft.X;
                var northing = topLeft.Y;
                //create file
                //Name it the same with the world file extension
                var path = System.IO.Path.ChangeExtension(imageFilePath, GetExtension(imageFilePath));
                // StreamWriter overwrites an existing file at this path.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path))
                {
                    // Invariant formatting keeps '.' as the decimal separator whatever the user's
                    // locale.
                    writer.WriteLine(pixeSizeX.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                    writer.WriteLine(pixeSizeY.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                    writer.WriteLine(rotationX.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                    writer.WriteLine(rotationY.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                    writer.WriteLine(easting.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                    writer.WriteLine(northing.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                }
                ed.WriteMessage(Application.StringResource(
                                (Int16)ResourceStringId.FileRasterImageWorldFileSaved, path));

                transaction.Commit();
            }
            finally
            {
                transaction.Dispose();
            }
        }

        /// <summary>
        /// Gets the world file extension.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private static string GetExtension(string fileName)
        {
            //http://en.wikipedia.org/wiki/World_file
            //.wld  Generic format not associated with a particular image format

            return
                System.IO.Path.GetExtension(fileName).ToLower() switch
                {
                    ".bmp" => "bpw",
                    ".gif" => "gfw",
                    ".jpg" => "jgw",
                    ".jpeg" => "jgw",
                    ".png" => "pgw",
                    ".rsw" => "rsw",
                    ".rst" => "rsw",
                    ".tif" => "tifw",
                    ".tiff" => "tiffw",
                    _ => "wld",
                };
        }

    }
}
