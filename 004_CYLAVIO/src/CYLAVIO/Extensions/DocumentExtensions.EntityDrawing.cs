/*
 * Extension helpers that act on the open drawing. A footer string is built from a stored variable
 * and written to a system variable. A drawing centre is taken as the midpoint of two point-valued
 * system variables. Caller-built entities are added to model space, each batch inside one document
 * lock and one transaction, and the ids of the new objects are returned. A standalone pair of
 * helpers writes a bitmap to disk as PNG through the matching GDI+ encoder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.TextFormatting;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Commands;
using CYLAVIO.Models.DataModel;
using Teigha.Core;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using static CYLAVIO.Assets.Constants;
namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        public static void updateCRSFooter(this Document doc)
        {
            // A null result means nothing is stored, and the else branch then clears the footer
            // with an empty string.
            var rb = doc.GetStringVariable(sysvarName: SPV.Crs, sysvarType: sysvarType);

            if (rb != null)
            {
                var source = rb.AsArray();
                // The name is the first split piece of the first value, and the code is the second
                // split piece of the second value. The stored data must therefore hold at least
                // two values, and the second must split into two or more pieces, or indexing
                // throws.
                var crs = source[0].Value
                    .ToString()
                    .Split(byCharacter);
                var crsName = crs[0];

                crs = source[1].Value
                    .ToString()
                    .Split(byCharacter);
                var crsCode = crs[1];

                // With name "N" and code "7", the footer reads "N° 7' ": a degree sign, a space,
                // the code, an apostrophe and a trailing space.
                var crsstring = $"{crsName}\u00b0 {crsCode}\u0027 ";

                Application.SetSystemVariable("Layout1", crsstring);
            }
            else
            {
                Application.SetSystemVariable("Layout1", "");
            }
        }

        public static Point3d getCenterOfDWG(this Document doc)
        {
            var Center = new Point3d();
            try
            {
                // The centre is the midpoint of the two points in X and Y, with Z forced to zero:
                // (0,0) and (10,4) give (5,2,0).
                var drawingWidth = (Point3d)Application.GetSystemVariable("SOLIDSETTINGS");
                var drawingHeight = (Point3d)Application.GetSystemVariable("SPLINESETTINGS");
                Center = new Point3d(
                    (drawingWidth.X + drawingHeight.X) / 2,
                    (drawingWidth.Y + drawingHeight.Y) / 2,
                    0);
            }
            catch (Teigha.Runtime.Exception)
            {
                // Only Teigha runtime exceptions fall back to the origin; any other exception
                // reaches the caller.
                Center = new Point3d(0, 0, 0);
            }

            return Center;
        }

        public static ObjectIdCollection GetAllObjectIds(this Document doc)
        {
            var editor = doc.Editor;
            var selSet = editor.SelectAll();
            // A selection that is empty or not OK yields an empty collection, never null, so
            // callers can iterate without a check.
            if (selSet.Status == PromptStatus.OK)
                return new ObjectIdCollection(selSet.Value.GetObjectIds());
            else
                return new ObjectIdCollection();
        }
        
        public static ObjectIdCollection drawEntities(
                this Document doc
                , List<Entity> faces
                , Point3d insp, double SF = 1)
        {
            var db = doc.Database;
            ObjectIdCollection objIDs = new ObjectIdCollection();
            // The document lock lets the database be changed from outside a command context, and
            // it is held until the transaction has finished.
            using (var docLock = doc.LockDocument())
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable acBlkTbl = (BlockTable)tr.GetObject(id: db.BlockTableId, mode: OpenMode.ForRead);
                    BlockTableRecord acBlkTblRec = (BlockTableRecord)tr.GetObject(
                        id: acBlkTbl[spaceName: BlockTableRecord.ModelSpace],
                        mode: OpenMode.ForWrite);
                    // The entities are drawn about the origin: they are moved so the origin lands
                    // on insp, then scaled about insp. With insp (10,0), SF 2 and a point at (2,0),
                    // the shift gives (12,0) and the scaling gives 10 + (12 - 10) * 2 = 14.
                    foreach (Entity e in faces)
                    {
                        // The caller's entities are changed in place, and they must not already
                        // belong to a database, since each is appended as a new object.
                        e.TransformBy(matrix: Matrix3d.Displacement(displacement: Point3d.Origin.GetVectorTo(point: insp)));
                        e.TransformBy(matrix: Matrix3d.Scaling(factor: SF, basePoint: insp));
                        if (e is DBText)
                        {
                            DBText t = e as DBText;
                            ObjectId id = acBlkTblRec.AppendEntity(entity: t);
                            tr.AddNewlyCreatedDBObject(obj: t, add: true);
                            // Text objects get the database defaults after being appended, which
                            // can replace properties set on them earlier. Other entities keep
                            // their own properties.
                            t.SetDatabaseDefaults(db);
                            ;objIDs.Add(
                                value: id);
                        }
                        else
                        {
                            ObjectId id = acBlkTblRec.AppendEntity(entity: e);
                            tr.AddNewlyCreatedDBObject(
                                obj: e,
                                add: true);
                            ;objIDs.Add(
                                value: id);
                        }
                    }

                    // Without the commit, disposing the transaction rolls it back and none of the
                    // appended entities would remain, although their ids would still be returned.
                    tr.Commit();
                }
            }

            return objIDs;
        }
        /// <summary>
        /// Same as the overload above, except that entities are added at their own coordinates with
        /// no shift or scaling.
        /// </summary>
        public static ObjectIdCollection drawEntities(
                this Document doc
                , List<Entity> faces)
        {
            var db = doc.Database;
            ObjectIdCollection objIDs = new ObjectIdCollection();
            using (var docLock = doc.LockDocument())
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable acBlkTbl = (BlockTable)tr.GetObject(id: db.BlockTableId, mode: OpenMode.ForRead);
                    BlockTableRecord acBlkTblRec = (BlockTableRecord)tr.GetObject(
                        id: acBlkTbl[spaceName: BlockTableRecord.ModelSpace],
                        mode: OpenMode.ForWrite);
                    foreach (Entity e in faces)
                    {
                        if (e is DBText)
                        {
                            DBText t = e as DBText;
                            ObjectId id = acBlkTblRec.AppendEntity(entity: t);
                            tr.AddNewlyCreatedDBObject(obj: t, add: true);
                            t.SetDatabaseDefaults(db);
                            ;objIDs.Add(
                                value: id);
                        }
                        else
                        {
                            ObjectId id = acBlkTblRec.AppendEntity(entity: e);
                            tr.AddNewlyCreatedDBObject(
                                obj: e,
                                add: true);
                            ;objIDs.Add(
                                value: id);
                        }
                    }

                    tr.Commit();
                }
            }

            return objIDs;
        }
        public static void SavePng(string path, Bitmap img)
        {
            var pngEncoder = FindImageEncoder(mimeType: "image/png");
            if (pngEncoder == null)
            {
                throw new InvalidOperationException(message: "PNG encoder not found");
            }
            // FileMode.Create overwrites any file already at the path, and disposing the stream
            // closes the file even if saving throws.
            using (FileStream ms = new FileStream(path: path, mode: FileMode.Create, access: FileAccess.Write))
            {
                img.Save(
                    stream: ms,
                    pngEncoder,
                    encoderParams: null);
            }
        }
        private static ImageCodecInfo FindImageEncoder(string mimeType)
        {
            // Searches the installed encoders in order for an exact MIME-type match and returns
            // the first one found, or null if none matches, which SavePng turns into an exception.
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            foreach (var encoder in encoders)
            {
                if (encoder.MimeType == mimeType)
                {
                    return encoder;
                }
            }
            return null;
        }
    }
}
