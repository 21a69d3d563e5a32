/*
 * Command routines for TIN surfaces stored in the active drawing: printing each TIN's metadata,
 * opening a manager dialog, and merging the points of two picked TIN entities into a new
 * triangulated surface. The two commands check the license before doing any work. The manager's
 * view model and view live in static fields on EntryPoint. They are created on a first run and
 * reused afterwards, with the drawings combo pointed at the active document each time. The merge
 * reads triangle faces by handle and collects their unique vertices. It triangulates them with
 * Triangle.NET and draws the result with extended data holding its name and elevation range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Extensions;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Color = Teigha.Colors.Color;
using ac = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Helpers;
using CYLAVIO;
using CYLAVIO.Settings;
using System.ComponentModel;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels;
using CYLAVIO.Views;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
namespace Singletons
{
    internal partial class TinCommands2
    {
        public static int ModuleFlag;

        /// <summary>
        /// Writes the metadata of every TIN stored in the drawing to the command line.
        /// </summary>
        public static void ReportTinMetadata()
        {
            Document acaxDocument = Application.DocumentManager.MdiActiveDocument;
            Database acaxDatabase = acaxDocument.Database;
            Editor ed = acaxDocument.Editor;

            List<TinMetadataHelper.TinMetadata> metadata = TinMetadataHelper.GetAllTinMetadata();
            foreach (TinMetadataHelper.TinMetadata item in metadata)
            {
                // Each entry goes on its own line as name, guid and elevation range, for example
                // "Ground: <guid> (12.5 - 48.0)".
                ed.WriteMessage(string.Format("\n{0}: {1} ({2} - {3})", item.Name, item.Guid, item.MinZ, item.MaxZ));
            }
        }

        /// <summary>
        /// Registers the method as the TINMANAGER_SP command in the CYLAVIO group;
        /// CommandFlags.Session runs it in the application context rather than inside a single
        /// document's command context.
        /// </summary>
        [CommandMethod("CYLAVIO", "TINMANAGER_SP", null, CommandFlags.Session, null, "https://help.example/cylavio/docs/spcadhelp/topography/tinmanager/", "TIN Manager")]

        /// <summary>
        /// Opens the TIN Manager for the active drawing.
        /// </summary>
        public static void RunTinManager()
        {
            // Obtain reference to current document and database
            Document acaxDocument = Application.DocumentManager.MdiActiveDocument;
            Database acaxDatabase = acaxDocument.Database;
            Editor ed = acaxDocument.Editor;

            // On a failed license check a translated message is printed and the command ends
            // before the view model or dialog is touched.
            if (!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + Translator.Translate("A valid license is required for this command."));
                return;
            }

            List<TinMetadataHelper.TinMetadata> metadata = TinMetadataHelper.GetAllTinMetadata();

            // Obtain or create the ViewModel and view
            if (CYLAVIO.EntryPoint.tmVM == null)
            {
                // If either constructor throws a Teigha runtime exception, the message is logged
                // and the command returns without showing a dialog.
                try
                {
                    CYLAVIO.EntryPoint.tmVM = new CYLAVIO.ViewModels.Topography_VMs.TinManager_VM(LoadTinDatasets());
                    CYLAVIO.EntryPoint.tmView = new CYLAVIO.Views.Topography_Views.TinManager_View(CYLAVIO.EntryPoint.tmVM);
                }
                catch (Teigha.Runtime.Exception exc)
                {
                    Logger.Log(exc.Message);
                    return;
                }
            }
            // Refresh the drawings combo and reset it again if the view model holds another drawing
            List<TinDataset> currentDatasets = LoadTinDatasets();

            Document currentDWG = Application.DocumentManager.MdiActiveDocument;
            // The combo is set up from the active document on every run, so a reused view model
            // follows the drawing the command was issued from.
            CYLAVIO.EntryPoint.tmVM.SetupTinDrawingsCombo(acaxDocument);
            if (CYLAVIO.EntryPoint.tmVM.DWG() != acaxDocument.Name)
            {
                CYLAVIO.EntryPoint.tmVM.SetupTinDrawingsCombo(acaxDocument);
            }
            // ShowDialog is modal, so the command does not return until the manager is closed.
            CYLAVIO.EntryPoint.tmView.ShowDialog();
        }

        /// <summary>
        /// Lets the user select a TIN and a POINT feature set, triangulates the TIN's
        /// points and stores the result as a new TIN with its elevation range.
        /// </summary>
        public static void MeshBetweenTins()
        {
            // Obtain reference to current document and database
            Document acaxDocument = Application.DocumentManager.MdiActiveDocument;
            Database acaxDatabase = acaxDocument.Database;

            Editor ed = acaxDocument.Editor;

            if (!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + Translator.Translate("A valid license is required for this command."));
                return;
            }

            List<(string, double, double)> tins = TinMetadataHelper.ListTinMetadata();
            // With no TIN metadata in the drawing there is nothing to merge into, so the routine
            // logs and stops before prompting.
            if (tins.Count == 0)
            {
                Logger.Log(Translator.Translate("No TIN datasets exist in the drawing."));
                return;
            }

            // Each pick is checked against ObjectId.Null, so a selection that yields no entity
            // ends the command before any geometry is read.
            ObjectId tinId = ed.GetEntity("\n" + Translator.Translate("Select TIN to add points to")).ObjectId;
            if (tinId.Equals(ObjectId.Null)) return;
            ObjectId pointsId = ed.GetEntity("\n" + Translator.Translate("Select POINT features to be added")).ObjectId;
            if (pointsId.Equals(ObjectId.Null)) return;
            (string tinHandle, double tinElevationAdjust, double tinScaleFactor) tinHandleElevAdjustScale = TinHelper.GetTinDataFromEntity(tinId);
            string tinHandle = tinHandleElevAdjustScale.tinHandle;
            double tinElevationAdjust = tinHandleElevAdjustScale.tinElevationAdjust;
            double tinScaleFactor = tinHandleElevAdjustScale.tinScaleFactor;

            (string tinHandle, double tinElevationAdjust, double tinScaleFactor) pointsHandleElevAdjustScale = TinHelper.GetTinDataFromEntity(pointsId);
            string pointsHandle = pointsHandleElevAdjustScale.tinHandle;
            double pointsElevationAdjust = pointsHandleElevAdjustScale.tinElevationAdjust;
            double pointsScaleFactor = pointsHandleElevAdjustScale.tinScaleFactor;

            // Both selections are resolved to triangle sets through their handles, so the "points"
            // entity is read as faces too, and its vertices supply the added points.
            ObjectIdCollection tinFaceIds = Tin_Helper.getTriangleIds(tinHandle);
            List<TriFace> tinFacesRead = tinFaceIds.getListOfTRIs();

            ObjectIdCollection pointIds = Tin_Helper.getTriangleIds(pointsHandle);
            List<TriFace> pointFaceRead = pointIds.getListOfTRIs();
            // The surface's points and the points to be added go into the triangulation together.
            List<Point3d> points1 = tinFacesRead.getUniquePoints();
            List<Point3d> points2 = pointFaceRead.getUniquePoints();
            List<Point3d> combinedPoints = points1.Concat(points2).ToList();
            Polygon polygon = new Polygon();
            // Every point contributes three vertices at identical X, Y and Z, joined by three
            // segments; passing false to Add means the segment endpoints are not inserted again,
            // since the vertices were already added.
            foreach (Point3d point in combinedPoints)
            {
                TriangleNet.Geometry.Vertex v1 = new TriangleNet.Geometry.Vertex(point.X, point.Y);
                v1.Z = point.Z;
                TriangleNet.Geometry.Vertex v2 = new TriangleNet.Geometry.Vertex(point.X, point.Y);
                v2.Z = point.Z;
                TriangleNet.Geometry.Vertex v3 = new TriangleNet.Geometry.Vertex(point.X, point.Y);
                v3.Z = point.Z;
                polygon.Add(v1);
                polygon.Add(v2);
                polygon.Add(v3);
                // add constraining edges
                TriangleNet.Geometry.Segment s1 = new TriangleNet.Geometry.Segment(v1, v2);
                TriangleNet.Geometry.Segment s2 = new TriangleNet.Geometry.Segment(v2, v3);
                TriangleNet.Geometry.Segment s3 = new TriangleNet.Geometry.Segment(v3, v1);
                polygon.Add(s1, false);
                polygon.Add(s2, false);
                polygon.Add(s3, false);
            }

            // ConformingDelaunay false gives a constrained rather than conforming triangulation,
            // SegmentSplitting 2 forbids inserting extra points on segments, and Convex true fills
            // the whole convex hull of the input.
            ConstraintOptions options3 = new ConstraintOptions();
            options3.ConformingDelaunay = false;
            options3.SegmentSplitting = 2;
            options3.Convex = true;
            var qualityOpt = new QualityOptions();

            IMesh mesh = polygon.Triangulate(options3);
            // The mesh triangles are turned back into faces, and their lowest and highest Z become
            // the elevation range stored with the new TIN.
            List<TriFace> tinFaces = TriFace_Extensions.getTriListFromMesh(mesh);
            double min_elev = tinFaces.getMinZ();
            double max_elev = tinFaces.getMaxZ();

            //----------------------------------------------------
            // Persist the new TIN to the drawing
            //----------------------------------------------------
            string dsName = tinHandle + "_" + pointsHandle + "_mesh";
            
            // The extended data record is laid out as application name, dataset name, minimum Z,
            // maximum Z, then a 16-bit integer set to 0.
            ResultBuffer xData = new ResultBuffer();
            xData.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp));
            xData.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, dsName));
            xData.Add(new TypedValue((int)DxfCode.ExtendedDataReal, min_elev));
            xData.Add(new TypedValue((int)DxfCode.ExtendedDataReal, max_elev));
            int invalid = 0;
            xData.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, invalid));
            // The faces are drawn under the new name with this record attached.
            CYLAVIO.Drawing.drawFacesSingleClass(tinFaces, dsName, xData);

            // Update the TIN Manager UI if open
            if (CYLAVIO.EntryPoint.tmVM != null)
            {
                CYLAVIO.EntryPoint.tmVM.SetupTinDrawingsCombo(acaxDocument);
            }
        }
    }
}
