/*
 * Commands for terrain profiles and contours, each fetching the active document itself.
 * CreateProfile builds a six-point profile from stored constants, asks for a start point and hands
 * both to CrossSectionBuilder2.DrawProfile. ShowProfileStyleInfo prints the style read from a
 * picked entity, and OpenStyleManager loads saved styles into a modal dialog. RunStartupCheck, the
 * only method here registered as a command, checks the licence key and then the profile record
 * count. DrawContours cuts the TIN triangles at evenly stepped levels, then joins, smooths and
 * writes the contour polylines to model space in one transaction.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Newtonsoft.Json;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Singletons
{
    /// <summary>
    /// Profile commands
    /// </summary>
    internal partial class TopographyCommands
    {
        #region Commands
        /// <summary>
        /// Generate Profile
        /// </summary>
        public static void CreateProfile()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var editor = doc.Editor;

            // Six RdElev entries, each built from two consecutive stored doubles; the list order
            // is the order LPROFILE receives them in.
            List<RdElev> radElevs = new List<RdElev>();
            RdElev l;
            l = new RdElev(ResourceConstants.ReadDouble(229400), ResourceConstants.ReadDouble(229408));
            radElevs.Add(l);
            l = new RdElev(ResourceConstants.ReadDouble(229416), ResourceConstants.ReadDouble(229424));
            radElevs.Add(l);
            l = new RdElev(ResourceConstants.ReadDouble(229432), ResourceConstants.ReadDouble(229440));
            radElevs.Add(l);
            l = new RdElev(ResourceConstants.ReadDouble(229448), ResourceConstants.ReadDouble(229456));
            radElevs.Add(l);
            l = new RdElev(ResourceConstants.ReadDouble(229464), ResourceConstants.ReadDouble(229472));
            radElevs.Add(l);
            l = new RdElev(ResourceConstants.ReadDouble(229480), ResourceConstants.ReadDouble(229488));
            radElevs.Add(l);
            // selPL refers to the same list object, not a copy.
            List<RdElev> selPL = radElevs;

            LPROFILE lprofile = new LPROFILE(StringTable.ReadInternedString(3502), selPL);

            // The profile takes a further stored value in its constructor, and HX and VX are set
            // only after construction.
            Profile view_profile = new Profile(lprofile, ResourceConstants.ReadDouble(229496));
            view_profile.HX = ResourceConstants.ReadDouble(229504);
            view_profile.VX = ResourceConstants.ReadDouble(229512);
            view_profile.LayerName = StringTable.ReadInternedString(192380);
            // A new ProfileStyle is used as constructed; no saved style is looked up for this
            // profile.
            view_profile.style = new ProfileStyle();

            PromptPointOptions pointOptions = new PromptPointOptions("\n" + CYLAVIO.Globals.LOC.LOC.GetString("Command_SelectStartingPoint"));
            PromptPointResult Result = editor.GetPoint(pointOptions);

            // Only a Cancel status returns here; any other status carries on to drawing with
            // Result.Value.
            if (Result.Status == PromptStatus.Cancel) return;

            Point3d trackPoint = Result.Value;
            CrossSectionBuilder2.DrawProfile(view_profile, trackPoint);
        }


        /// <summary>
        /// Report the profile style of a selected polyline
        /// </summary>
        public static void ShowProfileStyleInfo()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var editor = doc.Editor;
            PromptEntityResult result = editor.GetEntity($"{MsgResource.M_topo_SelStylePoly}");
            // A cancelled pick prints a message and stops before any style lookup.
            if (result.Status == PromptStatus.Cancel)
            {
                editor.WriteMessage($"{MsgResource.M_topo_StylePoly_Cancel}");
                return;
            }
            try
            {
                // A null result is reported as "no profile style" rather than as an error.
                ProfileStyle ps = ProfileStyle.FromEntity(result.ObjectId);
                if (ps != null)
                {
                    // Thickness, HPPT colour and HPPT size go through string.Format, so each value
                    // lands where its fragment's {0} sits, while the other fields are appended
                    // after their label fragment.
                    editor.WriteMessage(StringTable.ReadInternedString(192557) + ps.ProfileLineLayer
                        + StringTable.ReadInternedString(192646) + ps.Line_Colour
                        + StringTable.ReadInternedString(192675) + ps.Line_Type
                        + "\n"
                        + string.Format(StringTable.ReadInternedString(192704), ps.ProfileLineThickness)
                        + string.Format(StringTable.ReadInternedString(192733), ps.HPPT_Colour)
                        + StringTable.ReadInternedString(192772) + ps.HPPT_Intervals
                        + "\n"
                        + string.Format(StringTable.ReadInternedString(192813), ps.HPPT_Size)
                        + StringTable.ReadInternedString(178552));
                }
                else
                {
                    editor.WriteMessage($"{MsgResource.M_topo_StylePoly_NoProfStyle}");
                }
            }
            catch (Teigha.Runtime.Exception E)
            {
                // Only Teigha runtime exceptions are caught and printed; other exception types
                // propagate out of the command.
                editor.WriteMessage($"{MsgResource.M_topo_StylePoly_Err}" + E.Message);
            }
        }

        /// <summary>
        /// Open the profile style manager
        /// </summary>
        public static void OpenStyleManager()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var editor = doc.Editor;
            // InitializeDefaults runs on a throwaway instance before loading; the instance itself
            // is not kept.
            new ProfileStyle().InitializeDefaults();
            List<ProfileStyle> styles = Style_Helper.LoadProfileStyles(CYLAVIO.Session.Get_TYPESET_LOC());
            StyleManager_View styleManager_View = new StyleManager_View(styles);
            // ShowDialog blocks until the manager closes, and its result is not used further.
            bool? dialogResult = styleManager_View.ShowDialog();
        }
        #region ModelProfile
        [CommandMethod("PCMP_SP")]
        public static void RunStartupCheck()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var editor = doc.Editor;
            // A licence key of zero prints a message and skips the profile record count entirely.
            if (CYLAVIO.EntryPoint.LicenseKey == 0)
            {
                editor.WriteMessage($"{MsgResource.M_BRIVOBEX_zero}");
            }
            else
            {
                // Only a count of zero produces an error report; any other count finishes
                // silently.
                long iProfRec = CountProfileRecords(db);
                if (iProfRec == 0)
                {
                    SlotHolder046.ReportError(MsgResource.M_topo_Profvals_Null);
                }
            }
        }
        #endregion
        #endregion
        #region ProfileContourModel

        public static void DrawContours()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var editor = doc.Editor;
            // The same record name feeds both the triangle lookup and TinStatistics, so the levels
            // span the triangles being cut.
            string triListRecName = CYLAVIO.Models.Topography.TriFace.RecordName;
            Teigha.DatabaseServices.ObjectIdCollection objIdCollection = Tin_Helper.getTriangleIds(triListRecName);
            var heavyTriFaces = CYLAVIO.Extensions.ObjectIdCollectionExtensions.getListOfTRIs(objIdCollection, ResourceConstants.ReadDouble(229604));
            var tinStat = CYLAVIO.Helpers.TinStatistics.GetTinStatistics(triListRecName);
            var contours = ContourBuilder.BuildAlignedSteps(tinStat.minElev, tinStat.maxElev, ResourceConstants.ReadDouble(229612), ResourceConstants.ReadDouble(229620));
            // Every level gets an empty list up front so the indexer read below never misses a
            // key; a duplicate level simply reassigns its list.
            var cDict = new Dictionary<double, List<ContSegment>>();
            foreach (var contValue in contours)
            {
                cDict[contValue] = new List<ContSegment>();
            }
            foreach (var tri in heavyTriFaces)
            {
                foreach (var contValue in contours)
                {
                    // The 1e-8 tolerance keeps levels lying exactly on a vertex height. For a
                    // triangle with minZ 10 and maxZ 12, level 12 is cut and level 12.5 is
                    // skipped. Every triangle is tested against every level.
                    if (contValue < tri.minZ - 0.00000001 || contValue > tri.maxZ + 0.00000001) continue;
                    var contSegs = ContourBuilder.BuildContourSegments(tri, contValue);
                    cDict[contValue].AddRange(contSegs);
                }
            }
            //Save the Pline
            using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The block table is only read, while model space is opened for write because
                // entities are appended to it.
                Teigha.DatabaseServices.BlockTable bt = (Teigha.DatabaseServices.BlockTable)tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead);
                Teigha.DatabaseServices.BlockTableRecord btrec = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
                foreach (var kp in cDict)
                {
                    var key = kp.Key;
                    var segs = kp.Value;
                    // The level value is passed with its segments so the joined polylines carry
                    // that elevation.
                    var plines = ContourBuilder.BuildPolylines(segs, key);
                    foreach (var pln in plines)
                    {
                        // The two flags come from stored integers, where any nonzero value means
                        // true.
                        var pln1 = ContourBuilder.SmoothPolyline(pln, ResourceConstants.ReadInt32(229656), ResourceConstants.ReadInt32(229660) != 0, ResourceConstants.ReadInt32(229664) != 0);
                        var id = btrec.AppendEntity(pln1);
                        // Each new entity is registered with the transaction right after it is
                        // appended, so it is saved only when the transaction commits.
                        tr.AddNewlyCreatedDBObject(pln1, true);
                    }
                }
                // One commit writes every level's polylines together; an exception before this
                // point leaves none of them in the drawing.
                tr.Commit();
            }
        }
        #endregion
    }
}
