/*
 * Turns 3D faces that were already selected when the command started into a new TIN surface.
 * Selected Face entities are first read into TriFace copies in a read-only pass, and then a
 * settings dialog collects the surface name, key and options. A second transaction draws a fresh
 * face for each copy, tagged with the surface key and coordinate system, and adds the TIN lines.
 * Elevation range, hull geometry and point count are then stored as metadata through
 * TinMetadataService, and the TIN manager view is refreshed when it exists.
 */
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Views.Topography_Views;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point = System.Windows.Point;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        public static void ConvertFacesToTin()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor editor = doc.Editor;

            XdataApps.EnsureAppRegistered(XdataApps.xDataTinApp);

            // Only the implied selection is used; if its status is anything other than OK, the
            // user is asked to select faces and nothing happens.
            var selResult = editor.SelectImplied();
            if (selResult == null || selResult.Status != LanlaZa.EditorInput.PromptStatus.OK)
            {
                editor.WriteMessage(UtilData.strMessagesPleaseSelectFaces);
                return;
            }

            List<TriFace> triFaces = new List<TriFace>();
            using (ProgressWindowService progressWindowService = new ProgressWindowService())
            {
                progressWindowService.Show(UtilData.strMessagesSearchingForFacesToConvert);

                using (doc.LockDocument())
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    int total = selResult.Value.Count;
                    int currentCount = 0;
                    var selectedIds = selResult.Value.GetObjectIds();

                    // Objects that are not Face entities are skipped but still counted, so
                    // progress reaches 100 even when only some of the selection is usable.
                    for (int i = 0; i <selectedIds.Length; i++)
                    {
                        var id = selectedIds[i];
                        var ent = tr.GetObject(id, OpenMode.ForRead) as Face;
                        if (ent != null)
                        {
                            triFaces.Add(new TriFace(ent));
                        }
                        currentCount++;
                        progressWindowService.UpdateProgress(currentCount * 100 / total);
                    }

                    tr.Commit();
                }

                // Nothing has been written yet, so returning here leaves the drawing untouched.
                if (triFaces.Count == 0)
                {
                    progressWindowService.Close();
                    EditorAlerter.MessageBox(UtilData.strMessagesNoFaceObjectsInSelection);
                    return;
                }

                progressWindowService.Close();
            }

            TIN_Settings_VM vm = new TIN_Settings_VM();
            vm.exportMode = true;
            vm.tinSurfaceName = UtilData.strMessagesNewTin;
            vm.inputDescription = UtilData.strMessagesCreatedAsATin;

            var tmVM = EntryPoint.tmVM;

            // The existing surface names come from the loaded TIN manager, or an empty list is
            // used when it is not loaded.
            TIN_Settings dialog = new TIN_Settings(vm, PluginData.Geog_CoordSys_Selection, true, tmVM != null ? tmVM.Surfaces.Select(x => x.SurfaceName).ToList() : new List<string>());
            var result = dialog.ShowDialog();
            // A cancel after the faces were collected also ends the command before anything is
            // created.
            if (dialog.ViewModel == null || dialog.ViewModel.userCancelled == true)
                return;

            string finalDescription = TinFileHelper.getSurfaceDescription(db, dialog.ViewModel.tinSurfaceName, true, true);

            using (ProgressWindowService progressWindowService = new ProgressWindowService())
            {
                progressWindowService.Show(UtilData.strMessagesCreatingTinSurface);

                // These cannot throw on an empty sequence because the check above guarantees at
                // least one face; faces with MinZ 10 and 12 give a minimum of 10.
                double minElevation = triFaces.Min(t => t.MinZ);
                double maxElevation = triFaces.Max(t => t.MaxZ);
                string crsWkt = Utils.CurrentCRS;
                // Retaining walls take precedence over offsetting: with both options ticked, the
                // source type is Type_Retaining, and only with neither does GetTinInputType
                // decide.
                int sourceType = dialog.ViewModel.includeRetainingWalls ? TinMetadata.Type_Retaining : (dialog.ViewModel.includeOffsetting ? TinMetadata.Type_Offset_Surface : dialog.ViewModel.GetTinInputType());
                progressWindowService.UpdateProgress(25);

                ObjectIdCollection entToZone = new ObjectIdCollection();

                // Add triangles
                using (doc.LockDocument())
                using (Transaction trAdd = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord btrDbCreate = (BlockTableRecord)trAdd.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    int total = triFaces.Count;
                    int currentCount = 0;

                    // A single xdata buffer with the app name, surface key and CRS WKT is shared
                    // by every new face and is also passed to AddTinLines.
                    ResultBuffer extendedData = new ResultBuffer(
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, dialog.ViewModel.surfaceIdentificationKey),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, crsWkt)
                    );

                    foreach (var t in triFaces)
                    {
                        // Each face is rebuilt from the TriFace points with all edge flags set to
                        // true, and the new faces replace nothing from the selection.
                        var face = new Face(t.FirstPoint, t.SecondPoint, t.ThirdPoint, true, true, true, true);
                        face.SetIdentificationKey(dialog.ViewModel.tinSurfaceName);

                        face.XData = extendedData;

                        var eId = btrDbCreate.AppendEntity(face);
                        trAdd.AddNewlyCreatedDBObject(face, true);

                        // The collected ids become the metadata entity list below, so a face that
                        // is not added here is not recorded as part of the surface.
                        entToZone.Add(eId);
                        currentCount++;
                        progressWindowService.UpdateProgress(currentCount * 100 / total);
                    }

                    // The TIN lines are added inside the same transaction before Commit, so they
                    // are committed together with the faces.
                    AddTinLines(dialog.ViewModel.surfaceIdentificationKey, entToZone, extendedData);
                    trAdd.Commit();
                }


                    // The hull is computed from the in-memory triangles rather than from the
                    // database entities just created.
                    var hullPoints = Utils.GetEnclosingPolygon(triFaces);

                    var metadata = new TinMetadata();
                    metadata.CoordinateSystemWKT = crsWkt;
                    metadata.TinName = dialog.ViewModel.surfaceIdentificationKey;
                    metadata.SurfaceName = dialog.ViewModel.tinSurfaceName;
                    metadata.MinElevation = minElevation;
                    metadata.MaxElevation = maxElevation;
                    metadata.EntityIds = TinCloudPointHelper.ConvertZoneToMetadataValue(entToZone);
                    metadata.HullPointsWKT = Utils.GetPolygonWKT(hullPoints);
                    metadata.HullPointsWKT2D = Utils.GetPolygon2DWKT(hullPoints);
                    metadata.HullPointsJSON = Utils.GetPolygonGeoJson(hullPoints);
                    metadata.PointCount = GetUniquePointCount(triFaces);
                    // The same retaining-over-offset precedence used for sourceType applies to the
                    // input type and to the category.
                    metadata.InputType = dialog.ViewModel.includeRetainingWalls ? TinMetadata.Input_Retaining : (dialog.ViewModel.includeOffsetting ? TinMetadata.Input_Offset : TinMetadata.Input_Faces);
                    metadata.SourceType = sourceType;
                    metadata.SurfaceCategory = dialog.ViewModel.includeRetainingWalls ? TinMetadata.Category_Retaining : (dialog.ViewModel.includeOffsetting ? TinMetadata.Category_Offset : TinMetadata.Category_Regular);

                    TinMetadataHelper.TinMetadataService.Instance.AddMetadata(metadata);
                    progressWindowService.Close();
            }

            // The refresh happens only after the metadata is registered and only when the TIN
            // manager view model exists.
            if (EntryPoint.tmVM != null)
                EntryPoint.tmVM.RefreshTinLines(doc);
            EditorAlerter.MessageBox(UtilData.strMessagesTinSurfaceSuccessfullyCreated);
        }
    }
}
