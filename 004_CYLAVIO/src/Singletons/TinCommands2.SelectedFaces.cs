/*
 * Builds a triangulated surface from the 3D faces the user selects in the active drawing, in two
 * variants. Both read each selected face into a TriFace inside a locked, read-only transaction.
 * They then ask for surface settings in a dialog and pack the surface name, the shortest and
 * longest face edge and a value-type code into an xdata buffer under the registered TIN
 * application. CreateTinFromSelection first converts the faces to a TriangleNet mesh and hands
 * that mesh to CreateTinEntities, while CreateTinFromSelectionDeferred passes the faces straight
 * to the drawing routine. Both finish by asking EntryPoint.tmVM to fill its surface list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IcDb = Teigha.DatabaseServices;
using IcApp = LanlaZa.ApplicationServices;
using IcEd = LanlaZa.EditorInput;
using System.Windows;
using Teigha.DatabaseServices;
using TriangleNet;

using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Commands;
using CYLAVIO.Settings;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Views.Topography_Views;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal partial class TinCommands2
    {
        /// <summary>
        /// Reads the faces, meshes them, then asks for settings; a null mesh only writes a message
        /// and ends, so the dialog is never shown for it.
        /// </summary>
        public static void CreateTinFromSelection()
        {
            IcApp.Document acDoc = IcApp.Application.DocumentManager.MdiActiveDocument;
            IcDb.Database acCurDb = acDoc.Database;
            IcEd.Editor acEd = acDoc.Editor;
            // Turns the boolean result for EntryPoint.LicenseKey into 1 or 0 and compares it with
            // a stored integer; on a match the command writes a message and stops before anything
            // is registered or selected.
            if ((SingletonHolder07814.Invoke(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224380))
            {
                acEd.WriteMessage(SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(23907))));
                return;
            }
            // The application name must be registered before the 1001 entry below can be attached
            // to entities, so this runs before any xdata is built.
            RegAppEnsurer.Invoke(CYLAVIO.Settings.XdataApps.xDataTinApp);

            IcEd.SelectionSet selection = UserSelectionSetPrompter.Invoke(StringTable.Lookup(156712));

            // Se o Prompt foi mal sucedido, o programa chega ao fim
            if (selection == null || selection.Count == 0)
                return;

            List<TriFace> faces = new List<TriFace>();

            // The lock is held only while the faces are read and is released before the dialog
            // opens.
            using (IcApp.DocumentLock setColourLock = acDoc.LockDocument())
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                foreach (
                    ObjectId obj
                    in selection.GetObjectIds()
                )
                {
                    // Every selected object must be a Face: the direct cast throws
                    // InvalidCastException for any other entity, which ends the command with no
                    // surface.
                    IcDb.Face face = (IcDb.Face)acTrans.GetObject(obj, OpenMode.ForRead);
                    TriFace thisFace = new TriFace(face);
                    faces.Add(thisFace);
                }
                // Nothing was changed, but committing ends the transaction normally instead of
                // letting disposal abort it.
                acTrans.Commit();
            }
            (TriangleNet.Meshing.IMesh TIN, TriangleNet.Geometry.Polygon TIN_bnd) = faces.getMeshConvert();
            if (TIN == null)
                acEd.WriteMessage(StringTable.Lookup(190697));
            if (TIN != null)
            {
                // Checked only after meshing, so fewer than three faces ends the command silently
                // even when a mesh was built; it also keeps Min and Max below from an empty
                // sequence.
                if (faces.Count < 3)
                    return;

                TIN_Settings_VM nViewModel = new TIN_Settings_VM();
                nViewModel.CalculateRemoveTriangles = true;
                nViewModel.SelectedAddSurface = StringTable.Lookup(157131);
                nViewModel.SelectedRemoveHoleBoundary = StringTable.Lookup(157146);
                List<string> areasList = EntryPoint.tmVM.TinNames;
                // The stored mode is matched against two stored values: the first match sets the
                // remove-points option, the second clears the flag, and any other value is passed
                // to the view model as it stands.
                int removeMode = ResourceConstants.ReadInt32(224412);
                if (removeMode == ResourceConstants.ReadInt32(224416))
                    TinRemovePointsOptionSetter.Invoke(nViewModel, true);
                else if (removeMode == ResourceConstants.ReadInt32(224424))
                    TinRemovePointsFlagSetter.Invoke(nViewModel, false);
                else
                    TinRemoveModeSetter.Invoke(nViewModel, removeMode);
                TIN_Settings TIN_Settings = new TIN_Settings(nViewModel, SlotHolder076.FormatValue(StringTable.Lookup(157175)), false, areasList);
                bool? res_nec = TIN_Settings.ShowDialog();
                // Exit is read rather than the dialog's returned bool, so any way of closing that
                // leaves Exit false carries on.
                if (TIN_Settings.ViewModel.Exit)
                    return;
                // Each face gives the shortest of its three edges and the minimum over all faces
                // is kept; a face at (0,0,0), (3,0,0), (3,4,0) has edges 3, 4 and 5, so it offers
                // 3 here and 5 to the maximum below.
                double newMinEdgeLen = faces.Min(face => Math.Min(face.Vertex1.DistanceTo(face.Vertex2), Math.Min(face.Vertex2.DistanceTo(face.Vertex3), face.Vertex3.DistanceTo(face.Vertex1))));
                double newMaxEdgeLen = faces.Max(face => Math.Max(face.Vertex1.DistanceTo(face.Vertex2), Math.Max(face.Vertex2.DistanceTo(face.Vertex3), face.Vertex3.DistanceTo(face.Vertex1))));
                // Stays 0 when no flag is set; the average flag wins over median and histogram,
                // median takes the view model's class count, and histogram gives 3.
                int newValueType = 0;
                if (TIN_Settings.ViewModel.findAverageEdgeLength) newValueType = 1;
                else if (TIN_Settings.ViewModel.findMedianEdgeLength) newValueType = TinColourClassCountGetter.Invoke(TIN_Settings.ViewModel);
                else if (TIN_Settings.ViewModel.findHistogramEdgeLength) newValueType = 3;

                // Entries go in a fixed order: application name (1001), surface name (1000
                // string), minimum and maximum edge (1040 reals), value type (1071 32-bit
                // integer).
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue(1001, CYLAVIO.Settings.XdataApps.xDataTinApp));
                rb.Add(new TypedValue(1000, TIN_Settings.ViewModel.surfaceName));
                rb.Add(new TypedValue(1040, newMinEdgeLen));
                rb.Add(new TypedValue(1040, newMaxEdgeLen));
                rb.Add(new TypedValue(1071, newValueType));
                string layerName = NamedLayerEnsurer.Invoke(acCurDb, TinSettingsVmNameReader.Invoke(nViewModel), ResourceConstants.ReadInt32(224472) != 0, ResourceConstants.ReadInt32(224476) != 0);
                // Receives the mesh, the filled buffer and the name read from the dialog's view
                // model.
                CreateTinEntities(TIN, rb, TinSettingsVmNameReader.Invoke(TIN_Settings.ViewModel), "", null);
                // Called last, after the new entities have been created.
                EntryPoint.tmVM.FillTinsIntoCombo(acDoc);
            }
        }

        /// <summary>
        /// Same flow as CreateTinFromSelection, but no mesh is built here. The raw faces are drawn
        /// as they are, with the xdata built below.
        /// </summary>
        public static void CreateTinFromSelectionDeferred()
        {
            // The differences from CreateTinFromSelection start after the faces are read.
            IcApp.Document acDoc = IcApp.Application.DocumentManager.MdiActiveDocument;
            IcDb.Database acCurDb = acDoc.Database;
            IcEd.Editor acEd = acDoc.Editor;
            if ((SingletonHolder07814.Invoke(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224480))
            {
                acEd.WriteMessage(SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(23907))));
                return;
            }
            RegAppEnsurer.Invoke(CYLAVIO.Settings.XdataApps.xDataTinApp);

            IcEd.SelectionSet selection = UserSelectionSetPrompter.Invoke(StringTable.Lookup(156712));

            // Se o Prompt foi mal sucedido, o programa chega ao fim
            if (selection == null || selection.Count == 0)
                return;

            List<TriFace> faces = new List<TriFace>();

            using (IcApp.DocumentLock setColourLock = acDoc.LockDocument())
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                foreach (
                    ObjectId obj
                    in selection.GetObjectIds()
                )
                {
                    IcDb.Face face = (IcDb.Face)acTrans.GetObject(obj, OpenMode.ForRead);
                    TriFace thisFace = new TriFace(face);
                    faces.Add(thisFace);
                }
                acTrans.Commit();
            }

            // With no mesh step, this count is the only check on the faces before the dialog; it
            // also keeps Min and Max below from an empty sequence.
            if (faces.Count < 3)
                return;

            TIN_Settings_VM nViewModel = new TIN_Settings_VM();
            nViewModel.CalculateRemoveTriangles = true;
            nViewModel.SelectedAddSurface = StringTable.Lookup(157131);
            nViewModel.SelectedRemoveHoleBoundary = StringTable.Lookup(157146);
            List<string> areasList = EntryPoint.tmVM.TinNames;
            // Reads its own stored constants, separate from those in CreateTinFromSelection, to
            // choose among the same three setter calls.
            int removeMode = ResourceConstants.ReadInt32(224512);
            if (removeMode == ResourceConstants.ReadInt32(224516))
                TinRemovePointsOptionSetter.Invoke(nViewModel, true);
            else if (removeMode == ResourceConstants.ReadInt32(224524))
                TinRemovePointsFlagSetter.Invoke(nViewModel, false);
            else
                TinRemoveModeSetter.Invoke(nViewModel, removeMode);
            TIN_Settings TIN_Settings = new TIN_Settings(nViewModel, SlotHolder076.FormatValue(StringTable.Lookup(157175)), false, areasList);
            bool? res_nec = TIN_Settings.ShowDialog();
            if (TIN_Settings.ViewModel.Exit)
                return;
            // Edge lengths come straight from the selected faces, computed the same way as above.
            double newMinEdgeLen = faces.Min(face => Math.Min(face.Vertex1.DistanceTo(face.Vertex2), Math.Min(face.Vertex2.DistanceTo(face.Vertex3), face.Vertex3.DistanceTo(face.Vertex1))));
            double newMaxEdgeLen = faces.Max(face => Math.Max(face.Vertex1.DistanceTo(face.Vertex2), Math.Max(face.Vertex2.DistanceTo(face.Vertex3), face.Vertex3.DistanceTo(face.Vertex1))));
            int newValueType = 0;

            if (TIN_Settings.ViewModel.findAverageEdgeLength) newValueType = 1;
            else if (TIN_Settings.ViewModel.findMedianEdgeLength) newValueType = TinColourClassCountGetter.Invoke(TIN_Settings.ViewModel);
            else if (TIN_Settings.ViewModel.findHistogramEdgeLength) newValueType = 3;

            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(1001, CYLAVIO.Settings.XdataApps.xDataTinApp));
            rb.Add(new TypedValue(1000, TIN_Settings.ViewModel.surfaceName));
            rb.Add(new TypedValue(1040, newMinEdgeLen));
            rb.Add(new TypedValue(1040, newMaxEdgeLen));
            rb.Add(new TypedValue(1071, newValueType));
            string layerName = NamedLayerEnsurer.Invoke(acCurDb, TinSettingsVmNameReader.Invoke(nViewModel), ResourceConstants.ReadInt32(224572) != 0, ResourceConstants.ReadInt32(224576) != 0);
            // The faces are drawn as one class, with the same xdata buffer attached.
            CYLAVIO.Drawing.drawFacesSingleClass(faces, TinSettingsVmNameReader.Invoke(TIN_Settings.ViewModel), rb);
            EntryPoint.tmVM.FillTinsIntoCombo(acDoc);
        }
    }
}
