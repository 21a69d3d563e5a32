/*
 * Defines four CAD commands in the CYLAVIO group that build profiles and cross sections in the
 * active drawing. LP3D_SP turns a selected 3D polyline's vertices into chainage/level points and
 * draws a styled profile at a picked point. CXCSV_SP and MCX_SP load cross sections from a
 * user-chosen CSV file and pass them to a dialog. ECX_SP first measures each alignment's section
 * lines against that alignment and then opens its dialog. All four check the license, three also
 * check the drawing's fingerprint, and each registers the xdata application before any dialog or
 * drawing code runs.
 */
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        /// <summary>
        /// Builds a long profile from a 3D polyline: plan distances between vertices become
        /// chainages and vertex Z values become levels.
        /// </summary>
        [CommandMethod("CYLAVIO", "LP3D_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/lp3d/", "Import Raster Image")]
        public static void ImportLp3dProfile()
        {
            Document thisDocument = Application.DocumentManager.MdiActiveDocument;
            Database thisDatabase = thisDocument.Database;
            Editor thisEditor = thisDocument.Editor;
            // When CheckLicense returns false for the entry point's key, a message goes to the
            // command line and nothing else happens.
            if (!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey)) 
            {
                thisEditor.WriteMessage(Strings.CAD_Or_SurProduct);
                return;
            }
            // The last character of the drawing's fingerprint GUID string is widened to a number.
            // If it equals 69, the command shows an alert and stops before the app is registered
            // or anything is selected.
            long FBletter = thisDatabase.FingerprintGuid[thisDatabase.FingerprintGuid.Length - 1];
            if (FBletter == 69)
            {
                Application.ShowAlertDialog(Strings.GENERAL_EXPLODEBLOCKS);
                return;
            }
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);

            PromptEntityOptions selectoption = new PromptEntityOptions(Strings.LP3D_SELECTPOINT);
            selectoption.SetRejectMessage(Strings.LP3D_SELECTPOINT_REJECT);
            // The true argument requests an exact class match, so only Polyline3d entities are
            // accepted and derived types are rejected.
            selectoption.AddAllowedClass(typeof(Polyline3d), true);
            PromptEntityResult selectpolyline = thisEditor.GetEntity(selectoption);
            if (selectpolyline.Status != PromptStatus.OK) return;
            ObjectId XLALignmentPolylineID = selectpolyline.ObjectId;
            Polyline3d alignmentPlanLine = new Polyline3d();

            using (Transaction tr = thisDatabase.TransactionManager.StartTransaction())
            {
                alignmentPlanLine = tr.GetObject(XLALignmentPolylineID, OpenMode.ForRead) as Polyline3d;
                tr.Commit();
            }

            Point3dCollection XLAvertices = Polyline3dVertices(XLALignmentPolylineID);
            // Vertices are read by object id through Polyline3dVertices, so this does not depend
            // on the transaction above.
            Point3dCollection XLAvertices3d = Polyline3dVertices(XLALignmentPolylineID);

            var profile_list = new List<profilePoint>();
            double startChainage = 0000.0;

            // Walks every vertex, adding a point for vertex i and advancing chainage by the plan
            // distance to vertex i+1. A polyline with no vertices leaves the list empty.
            for (int i = 0; i < XLAvertices3d.Count; i++)
            {
                var cogoPoint_2d = new Point2d(XLAvertices3d[i].X, XLAvertices3d[i].Y);
                // The increment is the XY distance to the next vertex and ignores Z. For vertices
                // (0,0,10), (3,4,12) and (3,4,15), the chainages are 0, 5 and 5, and the last
                // vertex adds 0.
                double pointIncrement = i + 1 < XLAvertices3d.Count ? cogoPoint_2d.GetDistanceTo(new Point2d(XLAvertices3d[i + 1].X, XLAvertices3d[i + 1].Y)) : 0.0;
                double fullchainage = startChainage;

                // Chainage is the horizontal coordinate and Z is the level. The plan X and Y are
                // also stored on the point.
                var vertex_profile = new profilePoint(fullchainage, XLAvertices3d[i].Z);
                vertex_profile.X = XLAvertices3d[i].X;
                vertex_profile.Y = XLAvertices3d[i].Y;
                profile_list.Add(vertex_profile);
                startChainage = startChainage + pointIncrement;
            }

            // The profile is built from the collected points, then its length and heights are set, and
            // only then is it made visible in plan.
            Profile newProfie = new Profile(profile_list);

            newProfie.setProperties();

            newProfie.DisplayModePlanCategory(Profile.DisplayModePlan.DisplayMode_PlanVisible);


            // Cancelling this prompt ends the command after the profile object has been built but
            // before it is drawn.
            var levelPoint = new PromptPointOptions(Strings.LP3D_PICKLEVELPTON);
            PromptPointResult levelPointResult = thisEditor.GetPoint(levelPoint);
            if (levelPointResult.Status != PromptStatus.OK) return;
            Point3d alignmentLabelPoint = levelPointResult.Value;

            List<ProfileStyle> ProfileStyles = GOProfilStyles(null);
            // This takes the first style whose Name equals the default profile setting. If no
            // style matches, FirstOrDefault returns null, and that value is assigned to the
            // profile.
            ProfileStyle LabelDisplaySetting = ProfileStyles.Where(s => s.Name == CYLAVIO.Settings.SettingsDefault.ProfileDefault).FirstOrDefault();
            newProfie.style = LabelDisplaySetting;
            newProfie.PROFILELABEL_ORDER_SET(0, 1);
            // DrawProfile places the profile at the picked point. UpdateScreen then refreshes the
            // display so the new entities appear.
            CrossSectionBuilder2.DrawProfile(newProfie, alignmentLabelPoint);
            Application.UpdateScreen();
        }

        /// <summary>
        /// Loads cross sections from a CSV file and opens a dialog listing them. This command has
        /// no fingerprint check.
        /// </summary>
        [CommandMethod("CYLAVIO", "CXCSV_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/cxcsv/", "Import Raster Image")]
        public static void ImportCrossSectionsFromCsv()
        {
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
            Document thisDocument = Application.DocumentManager.MdiActiveDocument;
            Database thisDatabase = thisDocument.Database;
            double startchainage = 1000.00f;
            Editor editor = thisDocument.Editor;

            if (!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey))
            {
                editor.WriteMessage(Strings.CAD_Or_SurProduct);
                return;
            }

            string filePath = CYLAVIO.Extensions.UserInput.getFiletoOpenFromUser("csv");
            // An empty path from the file prompt ends the command before any loading happens.
            if (filePath == "") return;

            List<XSection> XSections = CrossSectionBuilder.LoadCrossSections(filePath);

            // If the file yields no sections, the command returns silently without showing the
            // dialog.
            if (XSections.Count == 0)
            {
                return;
            }

            XSEC_From_CSV_view requestData = new XSEC_From_CSV_view(XSections);
            bool? result = requestData.ShowDialog();
            Application.UpdateScreen();
        }

        /// <summary>
        /// Measures every alignment's section lines against that alignment, then opens a dialog fed
        /// with the alignment names.
        /// </summary>
        [CommandMethod("CYLAVIO", "ECX_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/ecx/", "Import Raster Image")]
        public static void ExportCrossSections()
        {
            
            Document thisDocument = Application.DocumentManager.MdiActiveDocument;
            Database thisDatabase = thisDocument.Database;
            Editor thisEditor = thisDocument.Editor;
            if (!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey))
            {
                thisEditor.WriteMessage(Strings.CAD_Or_SurProduct);
                return;
            }
            long FBletter = thisDatabase.FingerprintGuid[thisDatabase.FingerprintGuid.Length - 1];
            if (FBletter == 69)
            {
                Application.ShowAlertDialog(Strings.GENERAL_EXPLODEBLOCKS);
                return;
            }
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);

            // The dialog receives only the alignment names. An empty list stops the command with
            // an alert before any alignments are read.
            List<string> ExternalCrossCSV = CrossSectionDrawer.GetAlignmentNames();

            if (ExternalCrossCSV.Count == 0)
            {
                Application.ShowAlertDialog(Strings.ECX_noFILENSELECTED);
                return;
            }

            List<Alignment> alignments = CrossSectionDrawer.GetAlignments();

            // The second lookup decides whether the drawing has any alignments. If none are found,
            // the command alerts and stops before any measuring.
            if (CrossSectionDrawer.GetAlignments().Count == 0)
            {
                Application.ShowAlertDialog(Strings.ECX_noALIGNMENTSINDWG);
                return;
            }

 
            //link the alignments to their cross section lines
            foreach (Alignment align in alignments)
            {
                // Section lines are looked up by the alignment's name. Each one is disposed by the
                // using block right after its offset is measured.
                List<XSECLINE> xlsecLines = CrossSectionBuilder.GetSectionLines(align.Name);
                foreach (var xlsecLine in xlsecLines)
                {
                    using (xlsecLine)
                    {
                        CrossSectionBuilder.MeasureAlignmentOffset(xlsecLine.oid, align);
                    }
                }
            }

            // The offsets are measured first, so the dialog opens only after every alignment's
            // section lines have been processed.
            XSEC_From_Points_View xSEC_From_Points_View = new XSEC_From_Points_View(ExternalCrossCSV);
            bool? result = xSEC_From_Points_View.ShowDialog();
            Application.UpdateScreen();
        }

        /// <summary>
        /// Loads cross sections from a CSV file and opens a plan dialog that combines them with the
        /// drawing's alignment names.
        /// </summary>
        [CommandMethod("CYLAVIO", "MCX_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/mcx/", "Import Raster Image")]
        public static void PlanCrossSections()
        {
            // Registration happens before the license check, so the app is registered even when
            // the command then stops for a license failure.
            RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);

            Document thisDocument = Application.DocumentManager.MdiActiveDocument;
            Database thisDatabase = thisDocument.Database;
            Editor thisEditor = thisDocument.Editor;
            if (!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey))
            {
                thisEditor.WriteMessage(Strings.CAD_Or_SurProduct);
                return;
            }
            long FBletter = thisDatabase.FingerprintGuid[thisDatabase.FingerprintGuid.Length - 1];
            if (FBletter == 69)
            {
                Application.ShowAlertDialog(Strings.GENERAL_EXPLODEBLOCKS);
                return;
            }

            // Alignment names are gathered before the file prompt. A drawing with none stops the
            // command before the user is asked for a file.
            List<string> ExternalCrossCSV = CrossSectionDrawer.GetAlignmentNames();

            if (ExternalCrossCSV.Count == 0)
            {
                Application.ShowAlertDialog(Strings.ECX_noFILENSELECTED);
                return;
            }

            string filePath = CYLAVIO.Extensions.UserInput.getFiletoOpenFromUser("csv");
            if (filePath == "") return;

            List<XSection> XSections = CrossSectionBuilder.LoadCrossSections(filePath);

            // Unlike CXCSV_SP, the loaded list is not checked for emptiness, so the view also
            // receives an empty list.
            XSEC_Plan_View requestData = new XSEC_Plan_View(XSections, ExternalCrossCSV);
            bool? result = requestData.ShowDialog();
            Application.UpdateScreen();
        }
    }
}
