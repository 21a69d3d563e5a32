/*
 * Extension and helper methods on a drawing document and its Teigha database. They add a layer or
 * text style only when the name is missing, pick an unused random block name, read the annotation
 * scale, test whether a DWG file is locked, and insert a raster image into model space. The layer
 * and text-style methods lock the document and then open a transaction, in that order. They look
 * up the symbol table, add a record only if the name is absent, and commit. Each method opens its
 * own transaction, and no state is shared between them.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Teigha.DatabaseServices;
using Exception = Teigha.Runtime.Exception;
using Document = LanlaZa.ApplicationServices.Document;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        /// <summary>
        /// Adds the layer only when no layer of that name exists, so an existing layer keeps its
        /// colour. When setCurrent is true, the layer becomes current whether it was new or already
        /// there.
        /// </summary>
        public static void createLayer(this Document doc, String layerName, Boolean setCurrent, Int16 colorIndex)
        {
            Database localDb = doc.Database;
            try
            {
                using (DocumentLock loc = doc.LockDocument())
                {
                    using (Transaction trans = localDb.TransactionManager.StartTransaction())
                    {
                        // The table is opened for read, and UpgradeOpen is called only on the
                        // branch that actually adds a record.
                        LayerTable lt = trans.GetObject(localDb.LayerTableId, OpenMode.ForRead) as LayerTable;
                        if (!lt.Has(layerName))
                        {
                            using (LayerTableRecord ltr = new())
                            {
                                // ByColor makes colorIndex an index into the ACI palette.
                                ltr.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByColor, colorIndex);
                                ltr.Name = layerName;
                                lt.UpgradeOpen();
                                ObjectId ltId = lt.Add(ltr);
                                trans.AddNewlyCreatedDBObject(ltr, true);
                            }
                        }

                        // lt[layerName] resolves a layer added earlier in this same transaction as
                        // well as an existing one.
                        if (setCurrent)
                            localDb.Clayer = lt[layerName];
                        trans.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exception is aliased to Teigha.Runtime.Exception, so only Teigha errors are
                // caught here and other exceptions propagate. On a caught error the transaction is
                // disposed without Commit, so no layer is added.
                doc.Editor.WriteMessage("Dialog box error: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the ObjectId of the style named ts.name, building it from ts only when it is
        /// missing. An existing style is returned as it is, even if its font or width differ.
        /// </summary>
        public static ObjectId createTextStyle(this Document doc, TextStyleData ts)
        {
            var localDb = doc.Database;

            ObjectId tsId = ObjectId.Null;

            string tsName = ts.name;
            string typeFace = ts.typeFace;
            bool italic = ts.italic;
            bool bold = ts.bold;
            // The text height is always 0.0 rather than taken from ts.
            double size = 0.0;
            double widthFactor = ts.widthFactor;

            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = localDb.TransactionManager.StartTransaction())
                {
                    TextStyleTable tst = tr.GetObject(localDb.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
                    // The table is upgraded to write before the Has check, so it is opened for
                    // write even when the style already exists.
                    tst.UpgradeOpen();
                    if (!tst.Has(tsName))
                    {
                        TextStyleTableRecord newTsr = new TextStyleTableRecord();
                        // The last two arguments pass 0 for character set and pitch-and-family.
                        newTsr.Font = new Teigha.GraphicsInterface.FontDescriptor(typeFace, 
                            italic, bold, 0, 0);
                        newTsr.TextSize = size;
                        // XScale is the width factor; for example, 0.8 draws glyphs at 80% of
                        // normal width.
                        newTsr.XScale = widthFactor;
                        newTsr.Name = tsName;
                        tst.Add(newTsr);
                        tr.AddNewlyCreatedDBObject(newTsr, true);

                        // The Id is valid once Add has put the record in the table.
                        tsId = newTsr.Id;
                    }
                    else
                    {
                        TextStyleTableRecord tsr = (TextStyleTableRecord)tr.GetObject(tst[tsName], OpenMode.ForRead);
                        tsId = tsr.Id;
                    }
                    tr.Commit();
                }
            }
            return tsId;
        }

        /// <summary>
        /// Reads every block name in lower case, then draws random suffixes until the candidate
        /// matches none of them case-insensitively. For example, "Door" might become "Door_48213".
        /// The name is only checked, not added to the table.
        /// </summary>
        public static string GenerateUniqueBlockName(string baseName, Database db)
        {
            HashSet<string> existingBlockNames = new();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId btrId in bt)
                {
                    var btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead);
                    existingBlockNames.Add(btr.Name.ToLower());
                }
                tr.Commit();
            }
            Random random = new();
            string uniqueBlockName;
            do
            {
                // Next has an exclusive upper bound, so the suffix runs from 10000 to 99998.
                int randomNumber = random.Next(10000, 99999);
                uniqueBlockName = $"{baseName}_{randomNumber}";
            } while (existingBlockNames.Contains(uniqueBlockName.ToLower()));

            return uniqueBlockName;
        }

        public static double GetCannoscaleValueFromSystemVariable()
        {
            // CANNOSCALE returns the current annotation scale as text.
            string cannoscaleValue = Application.GetSystemVariable("CANNOSCALE").ToString();
            string ratioParts = ExtractScaleValueText(cannoscaleValue);
            return Convert.ToDouble(ratioParts);
        }

        static string ExtractScaleValueText(string data)
        {
            // Takes the leftmost digits.digits run and keeps only its integer part. For "1:100.5",
            // "1" is followed by ':' and fails, then "100.5" matches, so "100" is returned.
            Match ratioMatch = Regex.Match(data, @"(\d+)\.(\d+)");

            return ratioMatch.Success ? ratioMatch.Groups[1].Value : string.Empty;
        }

        /// <summary>
        /// Updates the progress indicator with the specified message and percentage.
        /// </summary>
        /// <param name="msg">The message to display next to the progress bar.</param>
        /// <param name="p">The progress percentage.</param>
        public static void updatePCADProgress(String msg, Double p)
        {
            // Send a message telling the progress indicator to update
            Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage(msg + p.ToString("P0") + " ");
        }

        /// <summary>
        /// Opens the file for read-write with FileShare.None. Any IOException returns true,
        /// including FileNotFoundException, which derives from IOException. Other exceptions, such
        /// as UnauthorizedAccessException, propagate.
        /// </summary>
        public static bool IsDWGFileInUse(string dwgFilePath)
        {
            try
            {
                using FileStream fileStream = File.Open(dwgFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                // The using declaration disposes the stream on return, releasing the exclusive
                // handle at once.
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Works on the active document's database. It finds or creates a RasterImageDef stored in
        /// the named objects dictionary under dictName. It then appends a RasterImage to model
        /// space with its origin at insPt, sized from pixel count times resolution.
        /// </summary>
        public static void insertTransientImage(this Document doc, Teigha.GraphicsInterface.TransientManager tm, List<double> parameters, string dictName, string imagePath, Teigha.Geometry.Point3d insPt, double scale = 1.0)
        {
            Database localDb = Application.DocumentManager.MdiActiveDocument.Database;
            using Transaction tr = localDb.TransactionManager.StartTransaction();

            string rasterImageDefKey = dictName;
            string imageFilePath = imagePath;
            bool isResident = true;

            ObjectId namedObjectsDictId = localDb.NamedObjectsDictionaryId;
            if (namedObjectsDictId.IsNull)
            {
                namedObjectsDictId = localDb.NamedObjectsDictionaryId;
            }

            // Opened for write because SetAt may add an entry.
            var namedObjectsDict = tr.GetObject(namedObjectsDictId, OpenMode.ForWrite) as DBDictionary;

            RasterImageDef rasterImageDef;
            // A definition that already exists is reused, so imagePath does not replace its source
            // file.
            if (namedObjectsDict.Contains(rasterImageDefKey))
            {
                ObjectId existingId = namedObjectsDict.GetAt(rasterImageDefKey);
                rasterImageDef = tr.GetObject(existingId, OpenMode.ForRead) as RasterImageDef;
            }
            else
            {
                RasterImageDef newRasterImageDef = new RasterImageDef();
                newRasterImageDef.SourceFileName = imageFilePath;
                // Load reads the image so that Size and ResolutionMMPerPixel are available further
                // down.
                newRasterImageDef.Load();
                tr.GetObject(namedObjectsDictId, OpenMode.ForWrite);
                ObjectId rasterImageDefId = namedObjectsDict.SetAt(rasterImageDefKey, newRasterImageDef);
                tr.AddNewlyCreatedDBObject(newRasterImageDef, true);

                rasterImageDef = newRasterImageDef;
                // false marks a definition created in this call.
                isResident = false;
            }

            BlockTable bt = tr.GetObject(localDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
            BlockTableRecord ms = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            using (RasterImage rasterImage = new RasterImage())
            {
                rasterImage.ImageDefId = rasterImageDef.ObjectId;

                var imageWidthPixels = rasterImageDef.Size.X;
                var imageHeightPixels = rasterImageDef.Size.Y;

                Teigha.Geometry.Vector3d uVector, vVector;

                Teigha.Geometry.Vector2d resolution = rasterImageDef.ResolutionMMPerPixel;
                // For an 800-pixel-wide image at 0.25 mm per pixel, uVector is 200 units along X.
                uVector = new(imageWidthPixels * resolution.X, 0.0, 0.0);
                vVector = new(0.0, resolution.Y * imageHeightPixels, 0.0);

                Teigha.Geometry.CoordinateSystem3d oUV = new(insPt, uVector, vVector);
                rasterImage.Orientation = oUV;
                // The size comes from uVector and vVector, so the scale factors stay at 1.
                rasterImage.ScaleFactors = new Teigha.Geometry.Scale3d(1.0);
                ObjectId rasterImageId = ms.AppendEntity(rasterImage);
                tr.AddNewlyCreatedDBObject(rasterImage, true);

                // Reactors are enabled and the image is associated with its definition after the
                // image is in the database.
                RasterImage.EnableReactors(true);
                rasterImage.AssociateRasterDef(rasterImageDef);

                // Only the definition opened from the dictionary is disposed here; one created in
                // this call is left alone.
                if (isResident)
                {
                    rasterImageDef.Dispose();
                }
            }

            // Nothing is written until Commit; if an exception is thrown before it, the using
            // disposes the transaction and the changes are dropped.
            tr.Commit();
        }
    }
}
