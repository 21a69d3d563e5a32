/*
 * Collects every lightweight and older-style polyline in the working drawing, groups them by color
 * index, layer and linetype, and draws a table of each group's total length inside a rectangle the
 * user picks. The command checks for a license key and a non-empty drawing first, then prepares a
 * text style and a layer before opening a transaction. Inside that transaction it selects, groups
 * and sums the polylines, asks for two points, and passes the records, the table's top-left corner
 * and its width to the shared section-drawing object. The new text style's id is written to a
 * static settings field rather than kept locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Editor = LanlaZa.EditorInput.Editor;
using OpenMode = Teigha.DatabaseServices.OpenMode;
using TypedValue = Teigha.DatabaseServices.TypedValue;
using ObjectId = Teigha.DatabaseServices.ObjectId;
using Document = LanlaZa.ApplicationServices.Document;
namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        /// <summary>
        /// Helps LT Counter
        /// </summary>
        [CommandMethod("CYLAVIO", "LCNT_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/analysis/lcnt/", "")]
        public static void LTCount()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument ;
            Editor acDocEd = acDoc.Editor;
            // Without a license key the command only prints a message and does no other work.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                acDocEd.WriteMessage("\n" + (char)32 + CYLAVIO.Settings.Errors.LicenseRequired);
                return;
            }

            Editor ed = acDocEd;
            Database db = HostApplicationServices.WorkingDatabase;

            long entityCount = CYLAVIO.UI.Utilities.CountEntities(db);
            // An empty drawing is reported with an alert before any text style or layer is
            // created.
            if (entityCount == 0)
            {
                Application.ShowAlertDialog(CYLAVIO.Settings.Errors.NoEntities);
                return;
            }

            CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId = CYLAVIO.UI.Utilities.addTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount, CYLAVIO.Settings.TextStyles.tsLineCountFont, false, false, 0.0, 1.0).ObjectId;

            Drawing.createLayer(CYLAVIO.Settings.Layers.LYR_LineTableData, false, 5);

            List<Entity> allEntity = new List<Entity>();

            List<CYLAVIO.Models.LineCountRecord> linesData = new List<CYLAVIO.Models.LineCountRecord>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                LayerTable layerTable1 = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);

                /* Prepare the filter for the polylines */
                TypedValue[] tvT1 = { new TypedValue((int)DxfCode.Start, "LWPOLYLINE,POLYLINE") };
                SelectionFilter filterT1 = new SelectionFilter(tvT1);

                // SelectAll with the type filter takes matching polylines from the whole drawing
                // without user picking; any status other than OK ends the command.
                PromptSelectionResult resultT1 = ed.SelectAll(filterT1);
                if (resultT1.Status != PromptStatus.OK)
                {
                    return;
                }


                ObjectId[] saStrings = resultT1.Value.GetObjectIds();
                foreach (var saString in saStrings)
                {
                    var obj = tr.GetObject(saString, OpenMode.ForRead);
                    Entity objectHolder = (Entity)obj;

                    allEntity.Add(objectHolder);
                }




                // Each distinct combination of color index, layer and linetype keeps one sample
                // entity; for example, two red continuous polylines on layer A and one on layer B
                // give two samples.
                var entitiesFromCurrentDrawing = allEntity
                     .GroupBy(p => new { p.ColorIndex, p.Layer, p.Linetype })
                     .Select(g => g.First())
                     .ToList();


                foreach (var grp in entitiesFromCurrentDrawing)
                {
                    List<Entity> sameEntityOnLayers = new List<Entity>();

                    // Filtering the full list on the sample's three values gathers every polyline
                    // in that sample's group, including the sample itself.
                    sameEntityOnLayers = allEntity
                    .Where(x => x.ColorIndex == grp.ColorIndex)
                   .Where(x => x.Layer == grp.Layer)
                   .Where(x => x.Linetype == grp.Linetype)
                    .ToList();


                    double totalLengths;
                    totalLengths = GetTotalLengths(tr, sameEntityOnLayers);

                    int colorIndex = grp.ColorIndex;
                    // Color index 256 means ByLayer, so the layer's own color is looked up and
                    // shown instead.
                    if (grp.ColorIndex == 256)
                    {
                        LayerTableRecord layerRecord = (LayerTableRecord)tr.GetObject(layerTable1[grp.Layer], OpenMode.ForRead);
                        colorIndex = layerRecord.Color.ColorIndex;
                    }

                    // The linetype scale comes from the sample entity alone, so the table shows one
                    // scale for the whole group.
                    CYLAVIO.Models.LineCountRecord lineRecord = new CYLAVIO.Models.LineCountRecord(colorIndex, grp.Layer, grp.Linetype, grp.LinetypeScale);
                    lineRecord.totalLength = totalLengths;
                    linesData.Add(lineRecord);
                }

                PromptPointOptions pPtOpts = new PromptPointOptions("\n" + (char)32 + CYLAVIO.Settings.Prompts.TextPoint);
                PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
                Point3d ptStart;

                // Only Cancel stops here; the picked point becomes the first corner of the table
                // rectangle.
                if (pPtRes.Status == PromptStatus.Cancel)
                {
                    return;
                }

                ptStart = pPtRes.Value;

                PromptCornerOptions pco = new PromptCornerOptions("\n" + (char)32 + CYLAVIO.Settings.Prompts.PointAlignment, ptStart);
                // GetCorner drags a rectangle from the first point so the user can see the table's
                // extent.
                PromptPointResult ppr = ed.GetCorner(pco);
                if (ppr.Status == PromptStatus.Cancel) return;
                Point3d nextPointInRoute = ppr.Value;

                // Points sharing an X or a Y give a rectangle with zero width or height, so the
                // command stops with a message.
                if (ptStart.X == nextPointInRoute.X || ptStart.Y == nextPointInRoute.Y)
                {
                    ed.WriteMessage("\n" + (char)32 + CYLAVIO.Settings.Errors.XCOVERSNEEDCURVE);
                    return;
                }

                double tableWidth = Math.Abs(ptStart.X - nextPointInRoute.X);

                // The table is anchored at its top-left corner at Z 0: picks (10,5) and (4,20)
                // give a width of 6 and a corner of (4,20,0).
                Point3d tableCorner = new Point3d(Math.Min(ptStart.X, nextPointInRoute.X), Math.Max(ptStart.Y, nextPointInRoute.Y), 0);

                Singletons.SectionDrawing.DrawLineTableAt(linesData, tableCorner, tableWidth);

                // Committing here, after the table is drawn, keeps the command's changes in the
                // drawing.
                tr.Commit();
            }

        }
    }
}
