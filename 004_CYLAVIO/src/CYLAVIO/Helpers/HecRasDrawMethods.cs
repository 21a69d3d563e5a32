/*
 * Draws HEC-RAS river data into the active drawing: a reach as a 3D polyline, a reach's
 * longitudinal profile, and a reach's cross sections laid out in a row. Each method takes what it
 * needs from a reach or a view model. Where placement matters, it asks the user for a base point
 * and then hands the drawing work to Profile, XSection or the reach's point list. The class keeps
 * no state of its own, and its drawing methods are static.
 */
using FreeImageAPI.Plugins;
using LanlaZa.EditorInput;
using Newtonsoft.Json;
using QRCoder;
using CYLAVIO.Enums;
using CYLAVIO.Interfaces;
using CYLAVIO.Models;
using CYLAVIO.Models.HECRAS;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Hydro_VMs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers

{
    public class HecRasDrawMethods
    {
   
        public HecRasDrawMethods()
        {
     
        }

        /// <summary>
        /// Draws the reach centreline as a 3D polyline in model space inside a single transaction.
        /// </summary>
        public static void drawReach(Reach reach)
        {
            Database db = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

            using (Transaction trx = db.TransactionManager.StartTransaction())
            {

                BlockTable bt = trx.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord btr = trx.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                // The polyline is built from the reach points; the transaction is committed
                // here.
                Polyline poly = reach.XY.addReachPolyline3D(true);
                // Committing is what keeps the new polyline: leaving the using block without it
                // would roll the transaction back.
                trx.Commit();

            }
        }

        #region Profiles
        /// <summary>
        /// Plots the selected reach's longitudinal profile at a user-picked base point, styled with
        /// the main-bridge profile style from the current settings.
        /// </summary>
        public static void drawHecRasProfile(HR_Profile_VM vm)
        {
            LanlaZa.EditorInput.Editor editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

            Reach reach = vm.SelectedReach;
            var profilePoints = reach.getProfilePoints();

            // Sorting by station makes the profile run in chainage order, whatever order the reach
            // returned its points in.
            profilePoints = profilePoints.OrderBy(p => p.Station).ToList();

            foreach (var point in profilePoints)
            {
                // Console trace of each point only; it does not affect the drawing.
                Console.WriteLine("Points: \n{0} {1}\n{2}", point.X, point.Y, point.Station);
            }

            PromptPointOptions promptPointOptions = new PromptPointOptions("Select a base point");
            PromptPointResult baseResult = editor.GetPoint(promptPointOptions);

            // Cancelling the point prompt ends the command with nothing drawn.
            if (baseResult.Status == PromptStatus.Cancel)
                return;

            Point3d basePoint = baseResult.Value;


            #region Bridge Profile
            Profile profile = new Profile(profilePoints);
            profile.HorizontalScale = 1;
            // The vertical scale is ten times the horizontal one, so elevation changes show
            // exaggerated tenfold against distance.
            profile.VerticalScale = 10;
            profile.Name = "Profile: " + vm.SelectedReach.Name + " (HEC-RAS)";
            profile.TextHeight = 2.5;
            profile.setGrid(10, 5);


            ProfileStyle profileStyle = Settings.currentSettings.ProfileStyles.Where(s => s.type == ProfileEnums.PROFILE_PLOT_TYPE.MAIN_BRIDGE_PROFILE).FirstOrDefault();
            profile.addPointStyles(profileStyle);
            profile.addCon3D(basePoint);
            #endregion
        }
        #endregion

        /// <summary>
        /// Draws every cross section of the selected reach in one horizontal row, starting at a
        /// user-picked base point and titled with the reach name.
        /// </summary>
        public static void drawHecRasSections(HR_Xsec_VM vm)
        {
            LanlaZa.EditorInput.Editor editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

            PromptPointOptions promptPointOptions = new PromptPointOptions("Select a base point");
            PromptPointResult baseResult = editor.GetPoint(promptPointOptions);

            if (baseResult.Status == PromptStatus.Cancel)
                return;

            Point3d basePoint = baseResult.Value;
            List<XSection> sections = new List<XSection>();

            // Sections are plotted in the order the reach stores them.
            foreach (CrossSection xsec in vm.SelectedReach.Sections)
            {
                    XSection section = xsec.HR_LineSection_VM.GetXSection();
                    sections.Add(section);
            }

            XSection.plotXSections(sections, basePoint, PlotDirection.HORIZONTAL, 60, 100, true, vm.SelectedReach.Name);
        }

    }


}
