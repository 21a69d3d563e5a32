/*
 * Places image markers in the active drawing at each image's easting and northing, in one of two
 * modes. The first mode uses references to a block imported from a symbols drawing, each carrying
 * a hyperlink to its image file. The second uses multileaders whose content is a new block holding
 * a raster image. InsertImages reads the view model, picks the mode, and in leader mode calls
 * InsertImageMLeader once per location. It can then ask the user for a point and pass the
 * locations to TableBuilder. InsertImageMLeader uses two transactions: the first finds or creates
 * the raster definition, the second builds the block and the leader.
 */
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Settings;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using O3D = Teigha.Geometry;

namespace CYLAVIO.Helpers
{ /// <summary> /// Helper for inserting MLeader leader images with hyperlinks. /// </summary> 
    public class ImageLocationHelper
    {
        /// <summary>
        /// Holds no state; every method is static, so no instance is needed to use them.
        /// </summary>
        public ImageLocationHelper() { } 
        /// <summary>
        /// If neither UseICBlocks nor UseDotNetHLinks is set, no markers are placed, but the table
        /// prompt still runs.
        /// </summary>
        public static void InsertImages(CYLAVIO.ViewModels.Import_VMs.ImageLocation_VM vm)
        { 
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument; 
            Database db = doc.Database; 
            var ed = doc.Editor;  
            List<ImageLocation> imgLocations = vm.Images.ToList();
            double scale = vm.Scale;
            // IC blocks OR .NET hyperlinks 
            if (vm.UseICBlocks)
            {
                string icHyperLink = vm.BlockName;
                // The named block definition is imported before the transaction starts, so the
                // block table lookup below can find it.
                doc.Import(Paths.symbolsDwgFilePath, icHyperLink);
                Transaction tr = db.TransactionManager.StartTransaction();
                try
                {
                    BlockTable table = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    // Returning here leaves the method entirely: the finally disposes the
                    // uncommitted transaction, and the table prompt is skipped.
                    if (table.Has(icHyperLink) == false)
                    {
                        ed.WriteMessage($"Не се намери блокът на изображенията '{icHyperLink}' в DWG-to-be-imported!");
                        return;
                    }
                    // Uses the current space rather than model space specifically, so the
                    // references land wherever the user is working.
                    ObjectId modelSpaceId = db.CurrentSpaceId;
                    BlockTableRecord modelSpace = tr.GetObject(modelSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    BlockTableRecord blockDef = tr.GetObject(table[icHyperLink], OpenMode.ForWrite) as BlockTableRecord;
                    foreach (var imgLc in imgLocations)
                    {
                        // Easting maps to X and northing to Y, with Z fixed at 0.
                        BlockReference blockRef =
                            new BlockReference(new Point3d(imgLc.Easting, imgLc.Northing, 0), blockDef.ObjectId);
                        blockRef.ScaleFactors = new Scale3d(scale);
                        ObjectId blockRefId = modelSpace.AppendEntity(blockRef);
                        tr.AddNewlyCreatedDBObject(blockRef, true);
                        // In relative mode only the file name is kept, so RelativeFolder "img" and
                        // path "C:\a\p1.jpg" give the hyperlink "img\p1.jpg".
                        string currentImageFullPath = vm.UseRelativeImageLocation
                            ? System.IO.Path.Combine(vm.RelativeFolder, System.IO.Path.GetFileName(imgLc.Path))
                            : imgLc.Path;
                        HyperLink hyperLink = new HyperLink();
                        hyperLink.Description = "INDEX IMAGE";
                        hyperLink.Name = currentImageFullPath;
                        var attHLink = hyperLink;
                        var isAddedHLink = blockRef.Hyperlinks.Add(attHLink);
                    }
                    // A single commit covers all references; an exception inside the loop skips
                    // it, so none of them are kept.
                    tr.Commit();
                }
                finally
                {
                    tr?.Dispose();
                }
            }
            else if (vm.UseDotNetHLinks)
            {
                // Each call commits its own transactions, so images placed earlier stay even when
                // a later file is missing and only prints a message.
                foreach (var imgLc in imgLocations)
                {
                    // The original path is what gets checked for existence; the relative form is
                    // only stored in the definition.
                    InsertImageMLeader(imgLc.Path, new Point3d(imgLc.Easting, imgLc.Northing, 0),
                        vm.Scale, vm.UseRelativeImageLocation, vm.RelativeFolder);
                }
            }

            if (vm.PromptIPoint)
            {
                var ptOpts = new LanlaZa.EditorInput.PromptPointOptions("Въведете импулсна точка");
                var ptRes = ed.GetPoint(ptOpts);
                // A cancelled or failed pick keeps the placed markers but inserts no table.
                if (ptRes.Status != LanlaZa.EditorInput.PromptStatus.OK) return;
                Point3d ip = ptRes.Value;
                TableBuilder.InsertImageTable(ip, imgLocations, scale);
            }
        }
        public static void InsertImageMLeader(string imagePath, Point3d arrowPoint, double scale, bool isRelativePath, string relativeFolder)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            var ed = doc.Editor;
            // Checks the absolute path even when a relative path will be stored.
            if (!System.IO.File.Exists(imagePath))
            {
                ed.WriteMessage("Файлът с изображението не е намерен!");
                return;
            }
            string imageName = System.IO.Path.GetFileNameWithoutExtension(imagePath);
            ObjectId imageDefId = ObjectId.Null;
            Transaction tr = db.TransactionManager.StartTransaction();
            try
            {
                // Creates the image dictionary when the drawing has none yet.
                ObjectId rasterDictId = RasterImageDef.GetImageDictionary(db);
                if (rasterDictId == ObjectId.Null)
                    rasterDictId = RasterImageDef.CreateImageDictionary(db);
                DBDictionary dict = tr.GetObject(rasterDictId, OpenMode.ForRead) as DBDictionary;
                // Definitions are keyed by file name without extension; an image from another
                // source with the same base name gets a numbered key of its own.
                string imagePathToUse = isRelativePath
                    ? System.IO.Path.Combine(relativeFolder, System.IO.Path.GetFileName(imagePath))
                    : imagePath;
                string defKey = imageName;
                int defNo = 1;
                // Example: key "p1" holding another source leads to "p1_1", then "p1_2", stopping
                // at the first key that is either free or already points to the same path,
                // compared case-insensitively.
                while (dict.Contains(defKey) && !string.Equals(
                    (tr.GetObject(dict.GetAt(defKey), OpenMode.ForRead) as RasterImageDef)?.SourceFileName,
                    imagePathToUse, StringComparison.OrdinalIgnoreCase))
                {
                    defKey = imageName + "_" + defNo++;
                }
                // A matching key means the existing definition is reused rather than duplicated.
                if (dict.Contains(defKey))
                {
                    imageDefId = dict.GetAt(defKey);
                }
                else
                {
                    // The dictionary is upgraded to write only when a new entry must be added.
                    dict.UpgradeOpen();

                    RasterImageDef rasterDef = new RasterImageDef();
                    rasterDef.SourceFileName = imagePathToUse;
                    imageDefId = dict.SetAt(defKey, rasterDef);
                    rasterDef.AssertWriteEnabled();
                    tr.AddNewlyCreatedDBObject(rasterDef, true);
                }
                tr.Commit();
            }
            finally
            {
                tr?.Dispose();
            }

            if (imageDefId == ObjectId.Null)
            {
                ed.WriteMessage("Не е намерена валидна дефиниция на изображението.");
                return;
            }
            Transaction tr2 = db.TransactionManager.StartTransaction();
            try
            {
                // Opened for write because a new block record is added below.
                BlockTable blckTbl = tr2.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord modelSpace = tr2.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                BlockTableRecord imageBtr = new BlockTableRecord();
                // Every call adds a block of its own, numbered when the base name is already taken.
                string btrName = "CYLAVIO_BTR";
                int btrNo = 1;
                // Example: with "CYLAVIO_BTR" and "CYLAVIO_BTR1" taken, the name becomes
                // "CYLAVIO_BTR2"; note there is no underscore before the number.
                while (blckTbl.Has(btrName))
                    btrName = "CYLAVIO_BTR" + btrNo++;
                imageBtr.Name = btrName;
                ObjectId imageBtrId = blckTbl.Add(imageBtr);
                tr2.AddNewlyCreatedDBObject(imageBtr, true);
                // create the raster image
                RasterImage acRasterImage = new RasterImage();
                acRasterImage.ImageDefId = imageDefId;
                acRasterImage.ShowImage = true; // will make it visible
                double xPixelSize = acRasterImage.ResolutionMMPerPixel.X;
                double yPixelSize = acRasterImage.ResolutionMMPerPixel.Y;
                double ScaleFac = 1;
                double nativeImageHeight = 1;
                // Example: x 2 and y 1 give width 0.5 and height 1; x 1 and y 2 give width 1 and
                // height 0.5; equal sizes keep both at 1.
                if (xPixelSize > yPixelSize)
                {
                    nativeImageHeight = 1;
                    ScaleFac = yPixelSize / xPixelSize;
                }
                else if (xPixelSize < yPixelSize)
                {
                    ScaleFac = 1;
                    nativeImageHeight = xPixelSize / yPixelSize;
                }
                // The image's corner sits at the block's base point (0,0,0), with the axis lengths
                // taken from the ratio above.
                acRasterImage.Orientation = new CoordinateSystem3d(new Point3d(0, 0, 0), new Vector3d(ScaleFac, 0, 0), new Vector3d(0, nativeImageHeight, 0));
                ObjectId imgRef = imageBtr.AppendEntity(acRasterImage); // attach it to a specific BTR object, instead of just the DWG modelspace
                tr2.AddNewlyCreatedDBObject(acRasterImage, true);
                RasterImageDef imgDef = tr2.GetObject(imageDefId, OpenMode.ForRead) as RasterImageDef;
                // Association happens after the image is appended and registered with the
                // transaction.
                acRasterImage.AssociateRasterDef(imgDef);
                MLeader acImgMLeader = new MLeader();
                acImgMLeader.SetDatabaseDefaults();
                acImgMLeader.ContentType = ContentType.BlockContent;
                // Define mleader attributes
                acImgMLeader.BlockContentId = imageBtrId; // mleader references the image block
                acImgMLeader.BlockScale = new Scale3d(scale);
                // Example: Y 1, height 1 and scale 2 give an arrow length of 2.
                double arrowLength = acRasterImage.ResolutionMMPerPixel.Y / nativeImageHeight * scale;
                Point3d blockPosition = arrowPoint;
                Point3d arrowPointS = blockPosition;
                // The block is offset left by Y/height*scale and up by X/height*scale; with X = Y
                // = 1, height 1 and scale 2, that is (-2, +2) from the arrow point.
                Point3d blockScaledPosition =
                    blockPosition.Add(new Vector3d(-(acRasterImage.ResolutionMMPerPixel.Y / nativeImageHeight) * scale,
                        acRasterImage.ResolutionMMPerPixel.X / nativeImageHeight * scale, 0));
                // With ScaleFac 1, height 1 and arrow length 2, the text location is (-3, -1) from
                // the block position.
                Point3d leaderLine = blockScaledPosition.Add(new Vector3d(
                    -(ScaleFac + arrowLength),
                    -nativeImageHeight / ScaleFac, 0));
                // The line starts at the offset block position and its first vertex is the image
                // location, so the arrowhead points at the surveyed point.
                int index = acImgMLeader.AddLeaderLine(blockScaledPosition);
                acImgMLeader.AddFirstVertex(index, blockPosition);
                acImgMLeader.ArrowSize = arrowLength;
                acImgMLeader.TextLocation = leaderLine;
                // In the example above the distance is about 2.83, divided by height 1.
                acImgMLeader.DoglegLength = blockScaledPosition.DistanceTo(arrowPointS) / nativeImageHeight;
                // Like the block references, the leader is appended to the current space.
                modelSpace.AppendEntity(acImgMLeader);
                tr2.AddNewlyCreatedDBObject(acImgMLeader, true);
                tr2.Commit();
            }
            finally
            {
                tr2?.Dispose();
            }
        }

        /// <summary>
        /// inserts a mleader with the image block and moves it to the given point
        /// </summary>
        /// <param name="imgBlockId">obj id of the image block</param>
        /// <param name="ip">the point the mleader is moved to</param>
        /// <param name="scale">the scale of the mleader</param>
        public static void NetImageMLeader(ObjectId imgBlockId, Point3d ip, double scale)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            var ed = doc.Editor;
            Transaction tr = db.TransactionManager.StartTransaction();
            try
            {
                BlockTable blckTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Unlike the other methods, this always targets model space, whatever space is
                // current.
                BlockTableRecord modelSpace = tr.GetObject(blckTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                MLeader acImgMLeader = new MLeader();
                acImgMLeader.ContentType = ContentType.BlockContent;
                acImgMLeader.BlockContentId = imgBlockId;
                acImgMLeader.BlockScale = new Scale3d(scale);
                // The leader and its text location are built around the origin; the whole entity
                // is then shifted by ip minus the origin, so every part keeps its relative
                // position.
                int indexLine = acImgMLeader.AddLeaderLine(Point3d.Origin);
                acImgMLeader.EnableDogleg = false;
                acImgMLeader.EnableLanding = false;
                // These sizes scale linearly: at scale 2 the arrow is 40, the landing gap 168.72
                // and the dogleg 424.32.
                acImgMLeader.ArrowSize = 20 * scale;
                acImgMLeader.LandingGap = 84.36 * scale;
                acImgMLeader.DoglegLength = 212.16 * scale;
                acImgMLeader.TextLocation = Point3d.Origin;
                modelSpace.AppendEntity(acImgMLeader);
                // Example: ip (100, 50) moves the leader and its block content by 100 in X and 50
                // in Y.
                acImgMLeader.TransformBy(Matrix3d.Displacement(ip - Point3d.Origin));
                tr.AddNewlyCreatedDBObject(acImgMLeader, true);
                tr.Commit();
            }
            finally
            {
                tr?.Dispose();
            }
        }

    }
}
