/*
 * Six modal drawing commands for labelling contours and building or importing profiles. Each
 * command takes the active document and stops, with a message on the command line, unless
 * LicenseKey equals 4. The four dialog commands also compare SlotHolder114.GetEntityId for the
 * drawing with a ResourceConstants value, and stop with an error on a match. The other two skip
 * that check: they read a profile file, ask for an insertion point and draw the profile. The TIN
 * and contour profile commands register xdataXLSECapp and need at least one alignment name before
 * they build their view.
 */
using CYLAVIO.Views.Topography_Views;
using System;
using System.Linq;
using static CYLAVIO.EntryPoint;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using static CYLAVIO.Settings.XdataApps;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        #region Imports
        #region CLBL_SP
        /// <summary>
        /// Runs the licence gate and the SlotHolder114 comparison, then opens Label_Contours_View
        /// modally. CommandFinisher.Finish runs only after the dialog has closed.
        /// </summary>
        [CommandMethod("CYLAVIO", "CLBL_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/clbl/", "Import Raster Image")]
        public static void LabelContours()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dwg = doc.Database;
            Editor ed = doc.Editor;

            // Any value other than 4 returns before the drawing is read or changed. This gate
            // reports through ed.WriteMessage, while the later checks report through
            // SlotHolder046.ReportError.
            if (LicenseKey != 4)
            {
                ed.WriteMessage(LogMessage($"20238", "20907"));
                return;
            }

            // The long result is compared with an Int32 read from resource offset 228096. Each
            // dialog command uses its own offset (228104, 228116, 228132), so a match blocks only
            // that one command.
            long res = SlotHolder114.GetEntityId(dwg);
            if (res == ResourceConstants.ReadInt32(228096))
            {
                SlotHolder046.ReportError(LogMessage($"159045"));
                return;
            }

            var result = new Label_Contours_View();
            var res2 = result.ShowDialog();


            CommandFinisher.Finish();
            return;

        }
        #endregion
        #region RCLB_SP
        /// <summary>
        /// Same sequence as CLBL_SP, but with offset 228104, and the dialog is built with the true
        /// argument.
        /// </summary>
        [CommandMethod("CYLAVIO", "RCLB_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/rclb/", "Import Raster Image")]
        public static void RelabelContours()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dwg = doc.Database;
            Editor ed = doc.Editor;

            if (LicenseKey != 4)
            {
                ed.WriteMessage(LogMessage($"20238", "20907"));
                return;
            }

            long res = SlotHolder114.GetEntityId(dwg);
            if (res == ResourceConstants.ReadInt32(228104))
            {
                SlotHolder046.ReportError(LogMessage($"159045"));
                return;
            }

            // The boolean constructor argument is the only difference from the view that CLBL_SP
            // opens.
            var result = new Label_Contours_View(true);
            var res2 = result.ShowDialog();


            CommandFinisher.Finish();
            return;

        }
        #endregion
        #region LPT_SP
        /// <summary>
        /// Opens Profile_From_Tin_View with every alignment and TIN dataset, but only after the
        /// licence gate, the offset 228116 comparison and two emptiness checks.
        /// </summary>
        [CommandMethod("CYLAVIO", "LPT_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/lpt/", "Import Raster Image")]
        public static void ProfileFromTin()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dwg = doc.Database;
            Editor ed = doc.Editor;

            if (LicenseKey != 4)
            {
                ed.WriteMessage(LogMessage($"20238", "20907"));
                return;
            }

            long res = SlotHolder114.GetEntityId(dwg);
            if (res == ResourceConstants.ReadInt32(228116))
            {
                SlotHolder046.ReportError(LogMessage($"159045"));
                return;
            }
            // The xdata application xdataXLSECapp is registered before the alignment lookups.
            RegAppEnsurer.RegisterApp(xdataXLSECapp);
            // All three lookups run before either count is tested. Only the name list decides the
            // alignment check, while the separate alignments collection is what reaches the view.
            // With neither alignments nor TIN datasets, only message 191935 is reported, because
            // the alignment test comes first.
            var laysnames = CrossSectionDrawer.GetAlignmentNames();
            var alignments = CrossSectionDrawer.GetAlignments();
            var tindatasets = SingletonHolder1119.GetTinDatasets();
            if (laysnames.Count == 0)
            {
                SlotHolder046.ReportError(LogMessage($"191935"));
                return;
            }
            if (tindatasets.Count == 0)
            {
                SlotHolder046.ReportError(LogMessage($"190619"));
                return;
            }
            // ShowDialog blocks, so Finish runs after the view has closed.
            var result = new Profile_From_Tin_View(alignments, tindatasets);
            var res2 = result.ShowDialog();


            CommandFinisher.Finish();
            return;

        }
        #endregion
        #region LPC_SP
        /// <summary>
        /// Same as LPT_SP without the TIN datasets: it checks offset 228132, registers the xdata
        /// application, requires at least one alignment name and passes the alignments to
        /// Profile_From_Contours_View.
        /// </summary>
        [CommandMethod("CYLAVIO", "LPC_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/lpc/", "Import Raster Image")]
        public static void ProfileFromContours()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dwg = doc.Database;
            Editor ed = doc.Editor;

            if (LicenseKey != 4)
            {
                ed.WriteMessage(LogMessage($"20238", "20907"));
                return;
            }

            long res = SlotHolder114.GetEntityId(dwg);
            if (res == ResourceConstants.ReadInt32(228132))
            {
                SlotHolder046.ReportError(LogMessage($"159045"));
                return;
            }
            RegAppEnsurer.RegisterApp(xdataXLSECapp);
            var laysnames = CrossSectionDrawer.GetAlignmentNames();
            var alignments = CrossSectionDrawer.GetAlignments();

            if (laysnames.Count == 0)
            {
                SlotHolder046.ReportError(LogMessage($"191935"));
                return;
            }

            var result = new Profile_From_Contours_View(alignments);
            var res2 = result.ShowDialog();


            CommandFinisher.Finish();
            return;

        }
        #endregion
        #region PCSV_SP
        /// <summary>
        /// Reads a profile from a file the user picks and draws it at a picked point. Before
        /// drawing, it applies the file's layer-0 style and fixed values of 1000 and 200.
        /// </summary>
        [CommandMethod("CYLAVIO", "PCSV_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/pcsv/", "Import Raster Image")]
        public static void ImportProfileCsv()
        {
            // Unlike the TIN and contour commands, this one registers the xdata application
            // before the licence check, so it is registered even when the licence is refused.
            RegAppEnsurer.RegisterApp(xdataXLSECapp);
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dwg = doc.Database;
            Editor ed = doc.Editor;

            if (LicenseKey != 4)
            {
                ed.WriteMessage(LogMessage($"20238", "20907"));
                return;
            }

            string selectedLayer = CYLAVIO.Extensions.UserInput.getFiletoOpenFromUser(LogMessage($"03170"), LogMessage($"03700"));
            // An empty path ends the command quietly, before any profile is read.
            if (selectedLayer == "") return;

            Profile selectedProfile = CrossSectionBuilder2.ReadProfile(selectedLayer);

            // A profile that could not be read, or that has no points, ends the command without a
            // message and before the point prompt.
            if (selectedProfile == null || selectedProfile.prfpoints.Count == 0) return;

            PromptPointOptions ptOpt = new PromptPointOptions(LogMessage($"20239", "20920"));
            var ptr = ed.GetPoint(ptOpt);

            // Cancelling the point prompt, or any other non-OK status, exits without drawing
            // anything.
            if (ptr.Status != PromptStatus.OK) return;

            Point3d position = ptr.Value;

            if (selectedProfile.prfpoints.Count == 0) return;

            selectedProfile.setProperties(LogMessage($"20920"));

            // Styles come from the same file path as the profile, so the style choice depends on
            // the chosen file.
            var profStyles = GOProfilStyles(selectedLayer);
            // Only the style whose profile line layer is "0" is used; if none matches, firstLaystyle is
            // null and SetProfilLayStyle receives null.
            var firstLaystyle = profStyles.Where(a => a.ProfileLineLayer == "0").FirstOrDefault();


            SetProfilLayStyle(selectedProfile, firstLaystyle);

            // The profile object is changed in place, first by the style and then by
            // ChangeProfileHW. DrawProfile then receives that modified object and the picked
            // position.
            ChangeProfileHW(selectedProfile, 1000, 200);

            CrossSectionBuilder2.DrawProfile(selectedProfile, position);

            CommandFinisher.Finish();
            return;

        }
        #endregion
        #region LTC_SP
        /// <summary>
        /// Shares PCSV_SP's file and point steps. Instead of a style and fixed sizes, it asks for a
        /// scale, draws with extra settings, and exports the points under the current dimension
        /// style.
        /// </summary>
        [CommandMethod("CYLAVIO", "LTC_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/pcsv/", "Import Raster Image")]
        public static void ImportProfileWithSettings()
        {
            RegAppEnsurer.RegisterApp(xdataXLSECapp);
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dwg = doc.Database;
            Editor ed = doc.Editor;

            if (LicenseKey != 4)
            {
                ed.WriteMessage(LogMessage($"20238", "20907"));
                return;
            }

            string selectedLayer = CYLAVIO.Extensions.UserInput.getFiletoOpenFromUser(LogMessage($"03170"), LogMessage($"03700"));
            if (selectedLayer == "") return;

            Profile selectedProfile = CrossSectionBuilder2.ReadProfile(selectedLayer);

            if (selectedProfile == null || selectedProfile.prfpoints.Count == 0) return;

            PromptPointOptions ptOpt = new PromptPointOptions(LogMessage($"20239", "20920"));
            var ptr = ed.GetPoint(ptOpt);

            if (ptr.Status != PromptStatus.OK) return;

            Point3d position = ptr.Value;

            // Disallowing negative and zero values restricts the prompt to strictly positive
            // numbers, so SetProfileScale never receives zero or a negative value; 1000 is offered
            // as the default.
            PromptDoubleOptions scOpt = new PromptDoubleOptions(LogMessage($"20240", "20921"));
            scOpt.AllowNegative = false;
            scOpt.AllowZero = false;
            scOpt.DefaultValue = 1000;
            var scr = ed.GetDouble(scOpt);


            // Cancelling here returns before any scale is applied or anything is drawn.
            if (scr.Status != PromptStatus.OK) return;

            double textScale = scr.Value;

            // The scale is applied before setProperties and DrawProfile, so both see the scaled
            // profile.
            SetProfileScale(selectedProfile, textScale, false);

            if (selectedProfile.prfpoints.Count == 0) return;

            selectedProfile.setProperties(LogMessage($"20920"));

            // This overload also takes true, an Int32 read from offset 228232 and a Double read
            // from offset 228236.
            CrossSectionBuilder2.DrawProfile(selectedProfile, position, true, ResourceConstants.ReadInt32(228232), ResourceConstants.ReadDouble(228236));

            // The export reads the "Dimstyle" system variable, and
            // an empty value skips the export and the save below.
            String txtStyle = Application.GetSystemVariable("DIMSTYLE") as String;

            // Returning here also skips CommandFinisher.Finish, so a profile already drawn is left without
            // the finish that the other paths perform.
            if (txtStyle == "") return;
            // The export runs only after the profile has been drawn, and it receives the current
            // dimension-style name as its second argument.
            CrossSectionBuilder2.ExportProfilePoints(selectedProfile, txtStyle);

            CommandFinisher.Finish();
            return;

        }
        #endregion
        #endregion
    }
}
