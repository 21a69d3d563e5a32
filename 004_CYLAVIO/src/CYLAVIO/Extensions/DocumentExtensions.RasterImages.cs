/*
 * Extension methods on a CAD document for raster images kept in the drawing's image dictionary,
 * which maps a caller-chosen name to a RasterImageDef. The dictionary is created if absent.
 * insertImage and insertTempImage share the same lookup-or-create step for the definition and the
 * same image frame built from a corner point, a row vector and a column vector. insertImage
 * commits the image to model space and writes a side file, while insertTempImage aborts its
 * transaction and only returns the frame size. getRasterImages and imageFileInUse lock the
 * document and read the source file names back out of that dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.Runtime;
using Singletons;
using Application = LanlaZa.ApplicationServices.Application;
using Exception = Teigha.Runtime.Exception;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        /// <summary>
        /// Adds a raster image to model space with its lower-left corner at insPt, then writes a
        /// ".sarx" file next to the picture. When the transaction fails, the error is printed and
        /// thrown on to the caller, and no side file is written.
        /// </summary>
        public static void insertImage(this Document doc, string dictName, string imagePath, Point3d insPt, double sX, double sY, double scale = 1)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Stays at the origin unless the transaction body runs; on failure the method rethrows
            // before the side file uses it.
            Point3d cmd = new Point3d();
            double width = 0;
            double height = 0;

            try
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    string imgDictName = dictName;
                    string imgFilename = imagePath;
                    // Cleared only when a new definition is created here, so the Dispose call
                    // further down runs only for a definition that was already in the dictionary.
                    bool eraseExisting = true;

                    ObjectId imgDictId = RasterImageDef.GetImageDictionary(db);
                    if (imgDictId.IsNull)
                        imgDictId = RasterImageDef.CreateImageDictionary(db);
                    DBDictionary imgDict =
                        tr.GetObject(imgDictId, OpenMode.ForWrite) as DBDictionary;
                    ObjectId imgDefId;
                    RasterImageDef imgDef;

                    // A name that is already present reuses its definition, and imagePath is then
                    // ignored for the image itself, though it still names the side file.
                    if (imgDict.Contains(imgDictName))
                    {
                        imgDefId = imgDict.GetAt(imgDictName);
                        imgDef =
                            tr.GetObject(imgDefId, OpenMode.ForWrite) as RasterImageDef;
                    }
                    else
                    {
                        RasterImageDef imgDefRaster =
                            new RasterImageDef();
                        imgDefRaster.SourceFileName = imgFilename;
                        tr.GetObject(imgDictId, OpenMode.ForWrite);
                        imgDefId = imgDict.SetAt(imgDictName, imgDefRaster);
                        // Load reads the picture from SourceFileName so the definition knows its
                        // pixel size before an image refers to it.
                        imgDefRaster.Load();
                        tr.AddNewlyCreatedDBObject(imgDefRaster, true);
                        imgDef = imgDefRaster;
                        eraseExisting = false;
                    }

                    BlockTable blkTbl =
                        tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord blkTblRcd =
                        tr.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    using (RasterImage img = new RasterImage())
                    {
                        img.ImageDefId = imgDefId;

                        // The row vector spans the image width and the column vector spans its
                        // height, each scaled by sX or sY; for example, sX = 2 with img.Width = 1
                        // gives a row of (2, 0, 0).
                        Vector3d row = new Vector3d(sX * img.Width, 0, 0);
                        Vector3d col = new Vector3d(0, sY * img.Height, 0);

                        width = sX;
                        height = sY;

                        // insPt is the lower-left corner, so cmd is the upper-left corner, raised
                        // by the column height; with insPt (10, 5) and col.Y = 3, cmd is (10, 8).
                        CoordinateSystem3d imgCoord = new CoordinateSystem3d(insPt, row, col);
                        cmd = insPt + new Vector3d(0, col.Y, 0);
                        img.Orientation = imgCoord;
                        img.Rotation = 0;

                        blkTblRcd.AppendEntity(img);
                        tr.AddNewlyCreatedDBObject(img, true);

                        // Links the image to its definition so the definition tracks which images
                        // use it.
                        img.AssociateRasterDef(imgDef);

                        if (eraseExisting)
                        {
                            imgDef.Dispose();
                        }
                    }

                    tr.Commit();
                }
            }
            catch (Exception ex)
            {
                doc.Editor.WriteMessage(ex.Message);
                throw;
            }
            string ar = System.IO.Path.ChangeExtension(imagePath, ".sarx");
            // The order is upper-left X, sX, upper-left Y, then negated sY, with the Y size
            // negative because rows run downward from the upper-left corner.
            double[] pic = new double[] { cmd.X, width, cmd.Y, 0 - height };
            ContourImporter.WriteGeoTransform(ar, pic);
        }

        /// <summary>
        /// Works out the model-space size an image would get, without keeping anything: the image
        /// is never appended, and the transaction is aborted, which rolls back any dictionary entry
        /// or definition created on the way. Returns the width and height in drawing units.
        /// </summary>
        public static (double width, double height) insertTempImage(this Document doc, string dictName, string imagePath, Point3d insPt, double scale = 1)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            double width = 0;
            double height = 0;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                string imgDictName = dictName;
                string imgFilename = imagePath;
                bool eraseExisting = true;

                ObjectId imgDictId = RasterImageDef.GetImageDictionary(db);
                if (imgDictId.IsNull)
                    imgDictId = RasterImageDef.CreateImageDictionary(db);
                DBDictionary imgDict =
                    tr.GetObject(imgDictId, OpenMode.ForWrite) as DBDictionary;
                ObjectId imgDefId;
                RasterImageDef imgDef;

                if (imgDict.Contains(imgDictName))
                {
                    imgDefId = imgDict.GetAt(imgDictName);
                    imgDef =
                        tr.GetObject(imgDefId, OpenMode.ForWrite) as RasterImageDef;
                }
                else
                {
                    RasterImageDef imgDefRaster =
                        new RasterImageDef();
                    imgDefRaster.SourceFileName = imgFilename;
                    // Unlike insertImage, this path loads the definition before adding it to the
                    // dictionary, so Size below already holds the pixel counts.
                    imgDefRaster.Load();
                    tr.GetObject(imgDictId, OpenMode.ForWrite);
                    imgDefId = imgDict.SetAt(imgDictName, imgDefRaster);
                    tr.AddNewlyCreatedDBObject(imgDefRaster, true);
                    imgDef = imgDefRaster;
                    eraseExisting = false;
                }

                BlockTable blkTbl =
                    tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blkTblRcd =
                    tr.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                using (RasterImage img = new RasterImage())
                {
                    img.ImageDefId = imgDefId;

                    //get the width and height of the image in pixels
                    Vector2d size = imgDef.Size;
                    // Pixel count times the image's Width or Height gives the extent; for a
                    // picture of 400 × 300 pixels and a factor of 1, the result is 400 by 300.
                    Vector3d row = new Vector3d(size.X * img.Width, 0, 0);
                    Vector3d col = new Vector3d(0, size.Y * img.Height, 0);

                    height = col.Y;
                    width = row.X;
                    CoordinateSystem3d imgCoord = new CoordinateSystem3d(insPt, row, col);
                    img.Orientation = imgCoord;
                    img.Rotation = 0;

                    if (eraseExisting)
                    {
                        imgDef.Dispose();
                    }
                }

                // Abort rather than Commit, so the drawing is left as it was before the call and
                // only the computed size survives.
                tr.Abort();
            }

            return (width, height);
        }

        /// <summary>
        /// Lists the source file path of every definition in the image dictionary, skipping
        /// definitions whose path is empty. The list keeps dictionary order and can repeat a path
        /// that is shared by two names.
        /// </summary>
        public static List<string> getRasterImages(this Document doc)
        {
            Database db = doc.Database;
            List<string> files = new List<string>();
            // The document is locked because CreateImageDictionary can write to the database when
            // no dictionary exists yet.
            using (DocumentLock docLock = doc.LockDocument())

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId imgDictId = RasterImageDef.GetImageDictionary(db);
                if (imgDictId == ObjectId.Null) imgDictId = RasterImageDef.CreateImageDictionary(db);
                DBDictionary imgDict = tr.GetObject(imgDictId, OpenMode.ForRead) as DBDictionary;
                foreach (DBDictionaryEntry dictEntry in imgDict)
                {
                    ObjectId imgDefId =
                        imgDict.GetAt(dictEntry.Key);
                    RasterImageDef imgDef =
                        tr.GetObject(imgDefId, OpenMode.ForRead) as RasterImageDef;
                    if (imgDef.SourceFileName != "") files.Add(imgDef.SourceFileName);
                }
                tr.Commit();
            }

            return files;
        }

        /// <summary>
        /// Reports whether any image definition points to a file with the same name as filePath.
        /// Only the file name part is compared, so C:\a\map.png matches D:\b\map.png. The
        /// comparison is ordinal, so Map.png does not match map.png.
        /// </summary>
        public static bool imageFileInUse(this Document doc, string filePath)
        {
            Database db = doc.Database;

            string srcFile = Path.GetFileName(filePath);

            bool found = false;

            using (DocumentLock docLock = doc.LockDocument())

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId rasterId = RasterImageDef.GetImageDictionary(db);
                if (rasterId == ObjectId.Null) rasterId = RasterImageDef.CreateImageDictionary(db);
                DBDictionary rasterDict = tr.GetObject(rasterId, OpenMode.ForRead) as DBDictionary;
                foreach (DBDictionaryEntry dictEntry in rasterDict)
                {
                    ObjectId imgDefId =
                        rasterDict.GetAt(dictEntry.Key);
                    RasterImageDef imgDef =
                        tr.GetObject(imgDefId, OpenMode.ForRead) as RasterImageDef;

                    if (Path.GetFileName(imgDef.SourceFileName) == srcFile)
                    {
                        found = true;
                        // Stops at the first match; later entries are not opened.
                        break;
                    }
                }
                tr.Commit();
            }

            return found;
        }
    }
}
