/*
 * Builds a triangulated surface from selected contour polylines and draws it into the active
 * drawing. The selection's 2D and 3D polyline segments become TriangleNet segments with raised
 * elevations, which TinUtilities.GenerateTin triangulates. The resulting triangles become TriFace
 * records, which an offset polyline can optionally process. One of three styling routines, chosen
 * from view-model flags, then draws the faces. Finally the drawn objects' extents and counts are
 * stored as TIN metadata, and the tree view, if present, is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.UserForms;
using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Views.Topography_Views;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Triangle = TriangleNet.Topology.Triangle;
using Document = LanlaZa.ApplicationServices.Document;
using DialogResult = System.Windows.Forms.DialogResult;
using Point3d = Teigha.Geometry.Point3d;
using Transaction = Teigha.DatabaseServices.Transaction;
using CadApplication = LanlaZa.ApplicationServices.Application;
using TriangleNet.Geometry;
using TriangleNet.Meshing;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {
        /// <summary>
        /// Returns without drawing anything when fewer than three objects are selected, when
        /// triangulation gives no mesh, or when no faces remain after filtering.
        /// </summary>
        public static void createTinFromContoursExecute(CreateTin_VM vm)
        {
            // Get a reference to the AutoCAD Database
            Document acDoc = CadApplication.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.Database acCurDb = acDoc.Database;
            Editor acEd = acDoc.Editor;
            string tinLayer = vm.TinLayer;
            // Offset added to every vertex elevation: 1.0 when the drawing units are millimetres,
            // otherwise 1/25.4.
            double oneMillimeter = acCurDb.Insunits == UnitsValue.Millimeters ? 1.0 : 1.0 / 25.4;

            List<Segment> segs = new List<Segment>();
            List<Vertex> verts = new List<Vertex>();

            // obtain polyline selection
            XdataApps.addXdataApplication(XdataApps.xDataTinApp);
            #region Get Polyline Selection

            // A selection already held by the view model is used first; otherwise the editor's
            // implied (pickfirst) selection is taken.
            SelectionSet selSet = vm.acSSetSel;
            if (selSet == null)
            {
                selSet = CadApplication.DocumentManager.MdiActiveDocument.Editor
                    .SelectImplied().Value;
            }

            // The count is of selected objects of any type, so three selected entities that are
            // not polylines pass this check yet add no segments.
            if (selSet == null || selSet.Count < 3)
            {
                acEd.WriteMessage(Properties.Resources.At_Least_3_Point_s_Polyline_should_be_Selected_);
                return;
            }

            #endregion Get Polyline Selection

            Polyline plOffset = null;
            if (vm.AcOffsetId != ObjectId.Null)
            {
                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    // The polyline is cloned inside the transaction so the copy stays usable after
                    // the transaction commits.
                    plOffset = ((Polyline)tr.GetObject(vm.AcOffsetId, OpenMode.ForRead)).Clone() as Polyline;
                    tr.Commit();
                }
            }
            // Declared outside the progress-window block so the faces are still available to the
            // drawing code after the window is disposed.
            List<TriFace> dataList = new List<TriFace>();
            using (ProgressWindowService pw = new ProgressWindowService())
            {
                pw.ProgressCurrentStatus(Properties.Resources.Exporting_Contours_Please_wait_);
                #region Get Vertex list and Face List and Segment list

                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    int iter = 0;
                    foreach (SelectedObject selObj in selSet)
                    {
                        // Objects are opened read-only, and each polyline is cloned before its
                        // segments are read, so the drawing's entity is not changed.
                        Entity ent = tr.GetObject(selObj.ObjectId, OpenMode.ForRead) as Entity;
                        #region Get Coords from Polyline

                        Polyline pline = ent as Polyline;
                        if (pline != null)
                        {
                            // polyline
                            using (Polyline pl = pline.Clone() as Polyline)
                            {
                                // Every segment between consecutive vertices is read.
                                // Only the start vertex of each segment is added to verts; segs
                                // carries both ends.
                                for (int i = 0; i < pl.NumberOfVertices - 1; i++)
                                {
                                    // For a polyline with 4 vertices the loop reads segments 0, 1
                                    // and 2; each segment builds two new Vertex objects, so
                                    // neighbouring segments meet at equal coordinates but not at a
                                    // shared instance.
                                    LineSegment3d line = pl.GetLineSegmentAt(i);

                                    // make 3dpoints from the polyline
                                    Point3d pnt0 = line.StartPoint;
                                    Vertex vert0 = new Vertex(pnt0.X, pnt0.Y);
                                    vert0.Z = pnt0.Z + oneMillimeter;
                                    Point3d pnt1 = line.EndPoint;
                                    Vertex vert1 = new Vertex(pnt1.X, pnt1.Y);
                                    vert1.Z = pnt1.Z + oneMillimeter;
                                    segs.Add(new Segment(vert0, vert1));
                                    verts.Add(vert0);
                                }
                            }
                        }
                        else
                        {
                            // polyline 3d
                            Polyline3d pline3 = ent as Polyline3d;
                            if (pline3 != null)
                            {
                                // The parameterless GetLineSegmentAt returns the 3D polyline's
                                // segments, which are turned into segments and start vertices in
                                // the same way as in the 2D branch.
                                var sourcePoints = pline3.GetLineSegmentAt();
                                foreach (var line in sourcePoints)
                                {
                                    // make 3dpoints from the polyline
                                    Point3d pnt0 = line.StartPoint;
                                    Vertex vert0 = new Vertex(pnt0.X, pnt0.Y);
                                    vert0.Z = pnt0.Z + oneMillimeter;
                                    Point3d pnt1 = line.EndPoint;
                                    Vertex vert1 = new Vertex(pnt1.X, pnt1.Y);
                                    vert1.Z = pnt1.Z + oneMillimeter;
                                    segs.Add(new Segment(vert0, vert1));
                                    verts.Add(vert0);
                                }
                            }
                        }

                        #endregion Get Coords from Polyline

                        // Entities of neither polyline kind still advance the counter; iter grows
                        // by 100 per object and is scaled by the selection size to set the bar.
                        iter = iter + 100;
                        pw.Progress = (int)((((double)(iter)) * 100.0) / (double)selSet.Count);
                    }
                    tr.Commit();
                }
                #endregion Get Vertex list and Face List and Segment list

                pw.ProgressCurrentStatus(Properties.Resources.Generating_Tin_);
                // Only the segment list is passed to triangulation; a null mesh is reported, and
                // returning here disposes the progress window through the using block.
                IMesh tinMesh = TinUtilities.GenerateTin(segs);
                if (tinMesh == null)
                {
                    acEd.WriteMessage(Properties.Resources.Failed_to_Generate_Tin_Unknown_Message_);
                    return;
                }
                else
                {
                    pw.ProgressCurrentStatus(Properties.Resources.Preparing_Surface_);
                    // One TriFace is built per mesh triangle, and only those whose isValid flag is
                    // set are kept.
                    List<TriFace> rawData = tinMesh.Triangles.Select(tri => new TriFace(tri)).Where(f => f.isValid).ToList();
                    // Offset processing needs both the flag and the polyline cloned earlier; when
                    // AcOffsetId was null, the raw faces are used even with the flag set.
                    dataList = vm.offsetContour && plOffset != null
                    ? TinUtilities.ProcessOffsetContours(rawData, tinMesh, plOffset, tinLayer)
                    : rawData;
                    // An empty face list ends the command silently, before anything is drawn or
                    // any metadata is written.
                    if (dataList == null || dataList.Count == 0) return;
                    // The status text follows the flag alone, so it reports success whenever
                    // offsetContour is set, whether or not offset processing ran.
                    pw.ProgressCurrentStatus(vm.offsetContour
                        ? Properties.Resources.Offset_Contour_Successful_
                        : Properties.Resources.Offset_Contour_Failed_);
                    pw.ProgressCurrentStatus(Properties.Resources.Adding_Tin_to_Drawing_);
                }

            }

            #region Add the hatch and triangle lines

            // The same TinRef value is written into the xdata and used as both TinName and
            // ReferencedDrawing in the metadata; the xdata buffer names the application registered
            // earlier through addXdataApplication, then stores the TIN name and this reference as
            // ASCII strings.
            string t3Rec = vm.TinRef;

            Extents3d Extents;
            // Stays an empty collection when none of the three styling flags is set, so no objects
            // are drawn or measured.
            ObjectIdCollection tinGroupIds = new ObjectIdCollection();

            // create entity appId
            ResultBuffer xdataResult = new ResultBuffer(
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, vm.TinName),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, t3Rec)
                );

            // set color ramp colours
            int iterColor = vm.ColorRamps.IndexOf(vm.selColorRamp);
            int progressInc = 10;
            // The flags are checked in order (colour ramp, then layer, then Eflow), so only the
            // first one set takes effect; the ramp passed in is found by the selected ramp's
            // position in ColorRamps.
            if (vm.UseColorRamp)
            {
                tinGroupIds = TinUtilities.AddTriangleLinesColors(dataList, vm.TinLayer,
                    vm.ColorRamps[iterColor], xdataResult, vm.UseCursorLocation, vm.OffsetContour);
                progressInc = 5;
            }
            else if (vm.UseLayer)
            {
                tinGroupIds = TinUtilities.AddTriangleLinesLayer(dataList, vm.TinLayer, xdataResult);
            }
            else if (vm.UseEflow)
            {
                tinGroupIds = TinUtilities.AddTriangleLinesEflow(dataList, vm.TinLayer, vm.EflowLow, vm.EflowMax, xdataResult);
            }
            // The extents are taken from the objects the chosen styling routine returned.
            Extents = TinUtilities.GetExtents3dFromObjectIds(tinGroupIds);

            // get tin vertices for metadata purposes
            List<Point3d> verticesTin = TinUtilities.GetTinPoints(dataList);

            // VertexCount comes from GetTinPoints over the faces and TriangleCount from the face
            // list; ContourColorRamp follows the same flag order as the drawing branches and is an
            // empty string when no flag was set.
            TinMetadataHelper.TinMetadata metadata = new TinMetadataHelper.TinMetadata
            {
                TinName = t3Rec,
                LayerName = vm.TinLayer,
                ReferencedDrawing = vm.TinRef,
                MinX = vm.acMinX,
                MinY = vm.acMinY,
                Extents = Extents.ToString(),
                VertexCount = verticesTin.Count,
                TriangleCount = dataList.Count,
                OffsetUsed = vm.OffsetContour ? "Yes" : "No",
                ContourColorRamp = vm.UseColorRamp ? "Colors" : (vm.UseLayer ? "Contours" : (vm.UseEflow ? "Eflows" : string.Empty))
            };
            TinMetadataHelper.AttachMetadata(metadata);
            // The tree is refreshed only when the view model held by EntryPoint exists, rebuilding
            // its nodes from the active document so the new metadata is shown.
            if (EntryPoint.tmVM != null)
            {
                // Update the TreeNodes with the new metadata
                EntryPoint.tmVM.LoadAndBuildTreeNodes(acDoc);
            }
            #endregion
        }
    }
}
