/*
 * Four editor commands share one pattern: each ends at once, with a message, unless the licence
 * check passes, and then works on the active drawing. The first command moves selected points and
 * block references onto the nearest point of a chosen line feature inside one transaction. The
 * next two have the user pick a block reference, read its extended data under the section
 * application name and open the profile editing dialog on that data. The last sets a text style
 * and a layer and then opens the above/below dialog, but only when more than one TIN dataset is
 * loaded.
 */
using System.Collections.Generic;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views;
using CYLAVIO.Views.Topography_Views;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using static CYLAVIO.EntryPoint;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        #region <<<<<---------- LCX ---------->>>>>

        [CommandMethod("CYLAVIO", "LCX_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/topography/lcx/", "Import Raster Image")]
        public static void ProjectPointsToLine()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            LanlaZa.EditorInput.Editor ed = doc.Editor;

            // Only a LicenseKey of exactly 1 lets the command go on; every other value prints a
            // message and stops before the drawing is touched.
            if (CYLAVIO.EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage(SystemstrReturn(23821, SystemstrReturn(23907)));
                return;
            }

            // A Dimzin value of 318 stops the command through the error report, before the user is
            // asked to select anything.
            long cur_dim_setting = db.Dimzin;
            //<< REQUIRED >>
            if (cur_dim_setting == 318)
            {
                SlotHolder046.ReportError(SystemstrReturn(159045));
                return;
            }

            var PSPopts = new PromptSelectionOptions();
            // The filter keeps only entities that carry an extended-data ASCII string equal to the
            // looked-up text, so the loop below sees only tagged objects.
            TypedValue[] TVs = new TypedValue[] { new TypedValue((int)DxfCode.ExtendedDataAsciiString, SystemstrReturn(34889)) };
            var selFil = new SelectionFilter(TVs);
            var PSR = ed.GetSelection(PSPopts, selFil);

            // A cancelled or failed selection ends the command, and nothing is moved.
            if (PSR.Status != PromptStatus.OK) { return; }
            var pickSet = PSR.Value;

            //Ensure a line is selected
            var lineFeature = LineAlignment.SelectObject();
            if (lineFeature == null) return;

            // A line feature with length 0 is turned away with a message before anything is moved.
            if (lineFeature.Length == 0)
            {
                ed.WriteMessage(SystemstrReturn(23821, SystemstrReturn(132089)));
                return;
            }

            List<ModelPoint> surfaceList1 = [];

            // All the moves share one transaction and are applied together at Commit; if an
            // exception leaves the using block first, the transaction is disposed without a commit
            // and none of them are kept.
            using (Transaction db_Transaction = db.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)db_Transaction.GetObject(db.BlockTableId, OpenMode.ForRead);
                var modelSpace =
                    db_Transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as
                    BlockTableRecord;

                foreach (SelectedObject item in pickSet)
                {
                    // Each object is opened read-only and is upgraded to write only at the moment
                    // it is moved.
                    var selectedObject = (Entity)db_Transaction.GetObject(item.ObjectId, OpenMode.ForRead);
                    if (selectedObject is DBPoint)
                    {
                        var dbPoint = selectedObject as DBPoint;

                        // The search point is flattened to Z 0, and passing false keeps the result
                        // on the curve itself. For a line from (0,0,0) to (10,0,0), a point at
                        // (4,3,7) lands on (4,0,0), and one at (15,2,0) lands on the end (10,0,0).
                        // The point takes the Z of the closest point found.
                        Point3d p = lineFeature.GetClosestPointTo(new Point3d(dbPoint.Position.X, dbPoint.Position.Y, 0), false);
                        dbPoint.UpgradeOpen();
                        dbPoint.Position = p;
                    }
                    else
                    {
                        // Any selected object that is not a DBPoint is handled as a block
                        // reference.
                        var insertPoint = selectedObject as BlockReference;

                        Point3d originalPoint = new Point3d(insertPoint.Position.X, insertPoint.Position.Y, 0);

                        Point3d T_point = lineFeature.GetClosestPointTo(new Point3d(insertPoint.Position.X, insertPoint.Position.Y, 0), false);
                        // Both ends of the displacement have Z 0, so the move has no Z part and
                        // the block keeps its elevation. An insertion at (2,5,12) whose closest
                        // point is (2,0) moves by (0,-5,0) and ends at (2,0,12).
                        T_point = new Point3d(T_point.X, T_point.Y, 0);
                        insertPoint.UpgradeOpen();
                        insertPoint.TransformBy(Matrix3d.Displacement(T_point - originalPoint));
                    }
                }
                db_Transaction.Commit();
            }

            // The regen redraws the drawing so the moved objects show in their new places.
            ed.Regen();
        }

        #endregion

        #region <<<<<---------- CMDPRF ---------->>>>>

        [CommandMethod("CYLAVIO", "CMDPRF_SP", null, CommandFlags.UsePickSet, null, "https://help.vendor.example/cylavio/docs/spcadhelp/topography/lpt/", "Import Raster Image")]
        public static void ModifyProfile()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            LanlaZa.EditorInput.Editor ed = doc.Editor;

            if (CYLAVIO.EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage(SystemstrReturn(23821, SystemstrReturn(23907)));
                return;
            }

            // update/confirm XDATA apps
            XdataReader.EnsureRegApp(CYLAVIO.Settings.XdataApps.xdataAlignApp);
            XdataReader.EnsureRegApp(CYLAVIO.Settings.XdataApps.xdataXLNapp);
            XdataReader.EnsureRegApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);


            // A null id means no block reference was chosen, and the command ends there.
            ObjectId reId = SelectBlockReference();

            if (reId == ObjectId.Null) return;

            // The reference is opened read-only, only to read its insertion point for the dialog.
            BlockReference repro = reId.GetObject(OpenMode.ForRead, false) as BlockReference;

            // A null buffer means the block has no data under the section application; no dialog
            // opens, but the regen still runs.
            ResultBuffer rb = XdataReader.GetDataFromMemoryOrdb(reId, CYLAVIO.Settings.XdataApps.xdataXLSECapp);

            if (rb != null)
            {
                Point3d blockRefPoint = repro.Position;
                // Here the view is made without the extra flag; EditProfileFromXdata
                // passes true, which is the only difference between the two commands.
                var window = new Profile_Modify_View(rb, blockRefPoint, reId);
                // The dialog is modal and its result is not used; whatever it changes is shown by
                // the regen that follows.
                var result = window.ShowDialog();
            }

            ed.Regen();
        }

        #endregion

        #region <<<<<---------- CMDF ---------->>>>>

        [CommandMethod("CYLAVIO", "CMDF_SP", null, CommandFlags.UsePickSet, null, "https://help.vendor.example/cylavio/docs/spcadhelp/topography/tcx/", "Import Raster Image")]
        public static void EditProfileFromXdata()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            LanlaZa.EditorInput.Editor ed = doc.Editor;

            if (CYLAVIO.EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage(SystemstrReturn(23821, SystemstrReturn(23907)));
                return;
            }

            // update/confirm XDATA apps
            XdataReader.EnsureRegApp(CYLAVIO.Settings.XdataApps.xdataAlignApp);
            XdataReader.EnsureRegApp(CYLAVIO.Settings.XdataApps.xdataXLNapp);
            XdataReader.EnsureRegApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);

            ObjectId reId = SelectBlockReference();

            if (reId == ObjectId.Null) return;

            BlockReference repro = reId.GetObject(OpenMode.ForRead, false) as BlockReference;

            ResultBuffer rb = XdataReader.GetDataFromMemoryOrdb(reId, CYLAVIO.Settings.XdataApps.xdataXLSECapp);

            if (rb != null)
            {
                Point3d blockRefPoint = repro.Position;
                // The extra true argument is the only thing that sets this command apart from
                // CMDPRF_SP.
                var window = new Profile_Modify_View(rb, blockRefPoint, reId, true);
                var result = window.ShowDialog();
            }

            ed.Regen();
        }

        #endregion

        #region <<<<<---------- AVB ---------->>>>>

        [CommandMethod("CYLAVIO", "AVB_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/topography/avb/", "Import Raster Image")]
        public static void ShowAboveBelowVolumes()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            LanlaZa.EditorInput.Editor ed = doc.Editor;

            if (CYLAVIO.EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage(SystemstrReturn(23821, SystemstrReturn(23907)));
                return;
            }

            long cur_dim_setting = db.Dimzin;
            //<< REQUIRED >>
            if (cur_dim_setting == 318)
            {
                SlotHolder046.ReportError(SystemstrReturn(159045));
                return;
            }


            //Set text style and layer
            CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId = db.SetObjectTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount, SystemstrReturn(72096), CYLAVIO.Settings.FontSizes.LineCountTextSize, CYLAVIO.Settings.FontSizes.LineCountTextAScale, 0.9, false, false);
            // The line table layer is made before the dialog opens.
            CYLAVIO.Drawing.createLayer(CYLAVIO.Settings.Layers.LYR_LineTableData, false, 130);

            // load data if exists

            List<TinDataset> terrainDataset = SingletonHolder1119.GetTinDatasets();
            // At least two TIN datasets are needed; with zero or one, an error is reported and the
            // command ends without a regen.
            if (terrainDataset.Count > 1)
            {
                var avbW = new AV_AboveBelow_View(terrainDataset);
                // The dialog receives the whole dataset list, and its result is not checked before
                // the regen.
                var result = avbW.ShowDialog();
            }
            else
            {
                SlotHolder046.ReportError(SystemstrReturn(190619));
                return;
            }

            ed.Regen();
        }

        #endregion
    }
}
