/*
 * Adds drawing commands that edit the active document. One command splits a single-line text into
 * one text per space-separated word, and another opens a dialog listing the drawing's blocks once
 * thumbnails exist. Two further routines build throwaway test geometry. The first two commands
 * check the license flag and the document id before doing any work. The split command reads the
 * source text and writes its replacements in one transaction, so the new words and the erasure of
 * the original are committed together.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using NetTopologySuite.Geometries;
using CYLAVIO.Helpers;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Views.Analysis_Views;

using Font = System.Drawing.Font;

namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    { 
        /// <summary>
        /// Replaces a picked single-line text with one text entity per word, placed in sequence
        /// along the original's baseline direction and keeping its rotation.
        /// </summary>
        [CommandMethod("CYLAVIO", "BRKTXT_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/analysis/brktxt/", "")]
        public static void breakText()
        {
            // Spacing is estimated from character counts times this constant and the width factor,
            // not from measured glyph widths.
            double scaleFactor = Globals.Consts.scaleFactor;

            LanlaZa.ApplicationServices.Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            Database database = activeDocument.Database; Editor editor = activeDocument.Editor;

            if (EntryPoint.LicenseKey == false)
            {
                editor.WriteMessage("\nText(Split single line) > Error:> NOT SUPPORTED IN THIS CONFIGURATION (not saved in the graphics database)!");
                return;
            }

            // A document id equal to 4120 only shows the saved-drawing dialog; any other id goes
            // on to the prompt.
            long docId = (long)(DocumentApplication.DocumentId)(database);
            if (docId == 4120) CYLAVIO_DIALOGS.CYLAVIO_CADFormOK("This command can only be used in SAVED drawings!");
            else
            {
                PromptEntityOptions entOption = new PromptEntityOptions("\nSelect modelspace single-line text\n");
                PromptEntityResult selectedText;
                entOption.SetRejectMessage("Select modelspace single-line text");
                // Passing true for exact match accepts DBText entities only, so multiline text and
                // derived classes are rejected with the message above.
                entOption.AddAllowedClass(typeof(DBText), true);
                entOption.AllowNone = false;
                entOption.AllowObjectOnLockedLayer = false;
                selectedText = editor.GetEntity(entOption);

                // A cancelled or empty pick returns before any transaction starts, so nothing in
                // the drawing changes.
                if (selectedText.Status != PromptStatus.OK)
                {
                    return;
                }

                ObjectId entSel = selectedText.ObjectId;

                using (Transaction transaction = database.TransactionManager.StartTransaction())
                {
                    BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    DBText textObject = transaction.GetObject(entSel, OpenMode.ForWrite) as DBText;

                    string ent = textObject.TextString;
                    // Consecutive spaces produce empty strings, and each one still becomes a text
                    // entity. For example, "A  B" yields "A", "", "B", and the empty entry
                    // advances x by one character.
                    List<string> texts = ent.Split(new char[] { (char)0x20 }).ToList();
                    double textRotation = textObject.Rotation;
                    // Estimated full length of the string. With a width factor of 1, a scale
                    // factor of 1 and "AB CD", the result is 5, and dx and dy turn it into a
                    // vector of that length along the rotation angle.
                    double textWidth = textObject.WidthFactor * scaleFactor * ent.Length;
                    double dy = Math.Sin(textRotation) * textWidth;
                    double dx = Math.Cos(textRotation) * textWidth;

                    // The unrotated clone supplies the start corner of the extents; the clone is
                    // never added to the database.
                    var extTemp = textObject.Clone() as DBText;
                    extTemp.Rotation = 0;

                    Point3d start = extTemp.GeometricExtents.MinPoint;
                    // Every x stays within this line's length, because each word's offset is the
                    // sum of the earlier words plus separators. Even a trailing empty word lands
                    // exactly on the end point.
                    Line endLine = new Line(start, start.Add(new Vector3d(dx, dy, 0)));
                    double x = 0;
                    foreach (string text in texts)
                    {
                        Point3d spot = endLine.GetPointAtDist(x);
                        var newText = new DBText();
                        newText.TextString = text;
                        newText.Position = spot;
                        // Width factor, rotation, height, style, layer and color are carried over;
                        // alignment takes the new entity's default.
                        newText.SetPropertiesFrom(textObject);
                        newText.Height = textObject.Height;
                        newText.TextStyleId = textObject.TextStyleId;
                        newText.WidthFactor = textObject.WidthFactor;
                        newText.Rotation = textRotation;

                        blockTableRecord.AppendEntity(newText);
                        transaction.AddNewlyCreatedDBObject(newText, true);
                        // Advances by the word plus one separator space. With factors of 1 and the
                        // words "AB" then "CD", the second word starts 3 units along the line.
                        x += textObject.WidthFactor * scaleFactor * (text.Length + 1);
                    }
                    // The source is erased only after all words are appended, and the single
                    // commit applies both changes together.
                    textObject.Erase();
                    textObject.Dispose();
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Shows the saved-drawing dialog for document id 4120. Otherwise it requires at least one
        /// thumbnail file before listing the drawing's blocks in a modal dialog.
        /// </summary>
        [CommandMethod("CYLAVIO", "DLB_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/analysis/dlb/", "")]
        public static void deleteBlocks()
        {
            LanlaZa.ApplicationServices.Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            Database database = activeDocument.Database; Editor editor = activeDocument.Editor;

            if (EntryPoint.LicenseKey == false)
            {
                editor.WriteMessage("\nText(Split single line) > Error:> NOT SUPPORTED IN THIS CONFIGURATION (not saved in the graphics database)!");
                return;
            }

            long docId = (long)(DocumentApplication.DocumentId)(database);
            if (docId == 4120) CYLAVIO_DIALOGS.CYLAVIO_CADFormOK("This command can only be used in SAVED drawings!");
            else
            {
                string drawingFolder = activeDocument.Name;
                List<string> thumbnailFiles = GetThumbnailFiles().ToList();

                // An empty thumbnail list stops the command with a prompt to generate thumbnails
                // first.
                if (thumbnailFiles.Count == 0) CYLAVIO_DIALOGS.CYLAVIO_CADFormOK("No Thumbnails Found!!!\n\nPlease generate thumbnails first.");
                else
                {
                    // Block information is gathered using the thumbnails path and handed to the
                    // view; ShowDialog blocks until the dialog closes.
                    List<BlockInfo> blockIdNames = BlocksAndData.GetAllBlockNames(activeDocument, Paths.executableThumbnailsPath);
                    DelBlocks_View delBlocksView = new DelBlocks_View(blockIdNames, "Existing blocks...", true);
                    delBlocksView.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Prompts for a block reference. It then intersects two fixed unit-square diagonals in
        /// memory and prints how many crossing points were found; neither line is added to the
        /// drawing.
        /// </summary>
        public static void tstt()
        {
            LanlaZa.ApplicationServices.Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            Database database = activeDocument.Database; Editor editor = activeDocument.Editor;

            PromptEntityOptions entOption = new PromptEntityOptions("\nSelect modelspace single-line text\n");
            entOption.SetRejectMessage("Select modelspace single-line text");
            entOption.AddAllowedClass(typeof(BlockReference), true);
            PromptEntityResult selectedText = editor.GetEntity(entOption);

            if (selectedText.Status != PromptStatus.OK)
            {
                return;
            }

            ObjectId entSel = selectedText.ObjectId;

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                Line line1 = new Line(new Point3d(0, 0, 0), new Point3d(1, 1, 0));
                Line line2 = new Line(new Point3d(1, 0, 0), new Point3d(0, 1, 0));

                Point3dCollection intersectionPoints = new Point3dCollection();
                // OnBothOperands keeps only points lying on both finite segments. These diagonals
                // cross at (0.5, 0.5, 0), so the printed count is 1.
                line1.IntersectWith(line2, Intersect.OnBothOperands, intersectionPoints, IntPtr.Zero, IntPtr.Zero);
                editor.WriteMessage(intersectionPoints.Count.ToString());

                transaction.Commit();
            }

        }

        /// <summary>
        /// Adds an open two-vertex polyline to model space. A bulge of 1 makes the segment from
        /// (2,2) to (2,4) a counterclockwise semicircle of radius 1 around (2,3), passing through
        /// (3,3). The last vertex's bulge draws nothing because the polyline is not closed.
        /// </summary>
        [CommandMethod("TestBulge")]
        static public void testBulge()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt =
                    (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr =
                    (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db),
                        OpenMode.ForWrite);

                Polyline pl = new Polyline();
                pl.AddVertexAt(0, new Point2d(2, 2), 1, 0, 0);
                pl.AddVertexAt(1, new Point2d(2, 4), 1, 0, 0);

                btr.AppendEntity(pl);
                tr.AddNewlyCreatedDBObject(pl, true);

                tr.Commit();
            }
        }
    }
}
