/*
 * Two modal CAD commands for parcel work; both stop with a notice when the license check fails.
 * CPARCEL_SP registers an xdata application name, prepares layer folders and resets the UCS. It
 * then reads attributes from a selected block insert, adds a polyline, asks for a PM value through
 * a dialog and writes it to the block as an attribute. DLP_SP also requires the drawing units to
 * be centimeters before it prepares the same state and opens the parcel annotation dialog.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using System.IO;
using System.Reflection;
using Cadapp = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Settings;
using CYLAVIO.Extensions;
using CYLAVIO.Views.Cadaster_Views;
using Singletons;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        public Cadaster_Commands()
        {
        }

        /// <summary>
        /// Evaluated once when the class is first used: the folder of the loaded assembly, taken
        /// from its Location path.
        /// </summary>
        public static string executablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static string logoName = "SP_CAD_LOGO";

        public static int xltKeywordIndex = 0;
        private static MyHighlightOverrule highlightOverrule = null;
        private static MyHighlightOverrule previewHighlightOverrule = null;
        private static int parcelKeywordIndex;
        private static double defaultTextHeight;
        private static double defaultTextWidth;

        [CommandMethod("CYLAVIO", "CPARCEL_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cadester/cparcel/", "Import Raster Image")]
        public static void CPARCEL()
        {

            ObjectId blockId = ObjectId.Null;

            // Runs before the buffer below names this application, since extended data must refer
            // to a registered application.
            Utils.AssureRegApp(XdataApps.LOT_SD_XDataAppName);

            Document activeDoc = Cadapp.DocumentManager.MdiActiveDocument;
            Editor editor = activeDoc.Editor;
            Database db = activeDoc.Database;

            Instance.CreateLayerFolders();
            // An identity UCS makes user coordinates equal world coordinates for everything picked
            // afterwards.
            editor.CurrentUserCoordinateSystem = Matrix3d.Identity;

            // Checked after the layer and UCS setup, so those changes stay even when the command
            // stops here.
            if (!EntryPoint.LicenseKey.SnapStatus())
            {
                editor.Notification(CommonDialogues.EpsgReq("To plot parcels you require a valid projection"));
                return;
            }
            else
            {
                // The user picks an entity, filtered with "BY CODE" and "INSERT"; a null result
                // sends control to the notice and the fallback command instead of plotting.
                ResultBuffer rb = BlockHelpers.GetAttributesFromSelectedEntityWithRB(activeDoc, "BY CODE", "INSERT");
                if (rb == null)
                {
                    editor.Notification(CommonDialogues.AreaCodeNeded("PARCEL CODE"));
                    RasterImportCommands.RunAcsCommand();
                }
                else
                {
                    ResultBuffer CPrb = new ResultBuffer();

                    // Buffer order matters: the application name comes first, then a 32-bit
                    // integer holding the PARCEL_FAIL code.
                    CPrb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.LOT_SD_XDataAppName));
                    CPrb.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, SD_DataCode.PARCEL_FAIL));

                    blockId = PolylineCommands2.AddPolylineToModelSpace();
                    // A null id means no polyline was added, so the command ends before any dialog
                    // appears.
                    if (blockId == ObjectId.Null) return;

                    // Only pm from the returned pair is used below; its text is appended to
                    // BlockNames.HtxtSP.
                    var (projection, pm) = Plot_PARCELS_InsideDrawing.InsertPM_Dialoge(activeDoc);

                    Instance.SetAttOnBlockFromRB(blockId, BlockNames.HtxtSP + pm.ToString(), SD_DataCode.PARCEL_FAIL);

                    // Runs last, after the attribute has been written to the block.
                    PolylineCutter.Reset();

                }
            }
        }

        [CommandMethod("CYLAVIO", "DLP_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/cadester/dlp/", "Import Raster Image")]
        public static void DPP_SP()
        {
            Document activeDoc = Cadapp.DocumentManager.MdiActiveDocument;
            Editor editor = activeDoc.Editor;
            Database db = activeDoc.Database;



            if (!EntryPoint.LicenseKey.SnapStatus())
            {
                editor.Notification(CommonDialogues.EpsgReq("To plot parcels you require a valid projection"));
                return;

            }

            var fail = db.Insunits;
            // Both values are compared as shorts; any unit other than centimeters shows the
            // message and ends the command, whichever button is pressed.
            if ((short)(fail) != (short)(UnitsValue.Centimeters))
            {
                System.Windows.Forms.MessageBox.Show("Please make sure Centimeter is selected in the Unit properties of the Drawing",
                "Drawing Unit Error", System.Windows.Forms.MessageBoxButtons.OKCancel);
                return;
            }

            Utils.AssureRegApp(XdataApps.LOT_SD_XDataAppName);


            ResultBuffer rb = BlockHelpers.GetAttributesFromSelectedEntityWithRB(activeDoc, "BY CODE", "INSERT");

            Instance.CreateLayerFolders();
            editor.CurrentUserCoordinateSystem = Matrix3d.Identity;

            // Opens only after the license, units, application name, layer folders and UCS have
            // all been handled.
            Annotate_Parcels_TB_view view = new Annotate_Parcels_TB_view();
            bool? cbises = view.ShowDialog();

        }
    }
}
