/*
 * Places symbol blocks into the current space of the active drawing, first pulling a missing block
 * definition in through CopyBlockFromFile. InsertBlocksAtPoints and InsertBlock each lock the
 * document, open one transaction, look up the definition by name and create scaled, rotated
 * references whose Z is forced to 0, attaching extended data. EraseBlockIfPresent only checks for
 * the definition and copies it from the given file when it is absent. The two insert methods catch
 * the drawing library's runtime exceptions and write them to the command line; other exception
 * types propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// Inserts one reference of blockName at each point, all sharing the same scale, rotation
        /// and xdata buffer; an empty list commits a transaction that adds nothing.
        /// </summary>
        public static void InsertBlocksAtPoints(string filePath, List<Point3d> points, string blockName,
            double scale, double angle, ResultBuffer xdata)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            try
            {
                using (var docLock = doc.LockDocument())
                {
                    using (var tr = doc.Database.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTable;
                        var btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
                        // A missing definition is copied from the configured symbols drawing, not
                        // from filePath, before the table is indexed by name.
                        if (bt.Has(blockName) == false)
                        {
                            string symbolsFilePath = CYLAVIO.Settings.Paths.symbolsDwgFilePath;
                            CopyBlockFromFile(symbolsFilePath, blockName);
                        }
                        var blockId = bt[blockName];
                        var blockDefinition = tr.GetObject(blockId, OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
                        foreach (var point in points)
                        {
                            // Only X and Y are kept, so every reference sits on Z = 0 whatever the
                            // input elevation.
                            var insertionPoint = new Teigha.Geometry.Point3d(point.X, point.Y, 0);
                            var blockRef = new BlockReference(insertionPoint, blockDefinition.ObjectId);
                            blockRef.ScaleFactors = new Teigha.Geometry.Scale3d(scale, scale, scale);
                            // The angle is scaled by π/4, so an angle of 2 gives π/2 radians, a
                            // quarter turn.
                            blockRef.Rotation = angle * Math.PI / 4;
                            btr.AppendEntity(blockRef);
                            tr.AddNewlyCreatedDBObject(blockRef, true);
                            // XData is set after the entity joins the transaction and current
                            // space.
                            blockRef.XData = xdata;
                        }
                        tr.Commit();
                    }
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                doc.Editor.WriteMessage("Problems while importing the block to dwg file! \nError Message: " + ex.Message);
            }
        }
        /// <summary>
        /// Despite the name, nothing is erased: when the block table lacks blockName, the
        /// definition is copied in from filePath; otherwise the transaction commits unchanged. No
        /// document lock is taken here, and exceptions are not caught.
        /// </summary>
        public static void EraseBlockIfPresent(string filePath, string blockName)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                if ((tr.GetObject(db.BlockTableId, OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable).Has(blockName) == false)
                {
                    string symbolsFilePath = filePath;
                    CopyBlockFromFile(symbolsFilePath, blockName);
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// Builds one reference at position with Z set to 0; the angle is used as radians without
        /// conversion. Returns null if a drawing-library exception occurs.
        /// </summary>
        public static Entity InsertBlock(string filePath, string blockName, Point3d position,
            double scale, double angle, bool appendToDatabase = true)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            try
            {
                using (var docLock = doc.LockDocument())
                {
                    using (var tr = doc.Database.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTable;
                        var btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
                        if (bt.Has(blockName) == false)
                        {
                            string symbolsFilePath = filePath;
                            CopyBlockFromFile(symbolsFilePath, blockName);
                        }
                        var blockId = bt[blockName];
                        var blockDefinition = tr.GetObject(blockId, OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
                        var insertionPoint = new Teigha.Geometry.Point3d(position.X, position.Y, 0);
                        var blockRef = new BlockReference(insertionPoint, blockDefinition.ObjectId);
                        blockRef.ScaleFactors = new Teigha.Geometry.Scale3d(scale, scale, scale);
                        blockRef.Rotation = angle;
                        // When false, the reference is returned without being added to any space
                        // or to the transaction, so the caller receives an object that is not part
                        // of the drawing.
                        if (appendToDatabase == true)
                        {
                            btr.AppendEntity(blockRef);
                            tr.AddNewlyCreatedDBObject(blockRef, true);
                            var xdataBuffer = new ResultBuffer();
                            xdataBuffer.Add(new TypedValue(1001, CYLAVIO.Settings.XdataApps.carto_NA_XDataAppName));
                            string separator = StringTable.ReadInternedString(29128);
                            // The text joins name, scale and rotation, each followed by the
                            // separator, e.g. name B, scale 1, rotation 0 gives B, sep, 1, sep, 0,
                            // sep with a trailing separator; ToString uses the current culture.
                            xdataBuffer.Add(new TypedValue(1000, string.Concat(new string[] { blockName, separator, scale.ToString(), separator, blockRef.Rotation.ToString(), separator })));
                            ResultBuffer xdata = xdataBuffer;
                            blockRef.XData = xdata;
                        }
                        tr.Commit();
                        // Returned after Commit, so the caller gets the same object that was
                        // committed when it was appended.
                        return blockRef;
                    }
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                doc.Editor.WriteMessage("Problems while importing the block to dwg file! \nError Message: " + ex.Message);
                return null;
            }
        }
    }
}
