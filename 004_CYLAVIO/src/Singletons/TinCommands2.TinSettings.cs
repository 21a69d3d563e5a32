/*
 * Redraws the faces of one TIN from a settings view model. It collects the TIN's face ids by key
 * and stops, with no change, if their layer is locked or the TIN xdata is missing. It then derives
 * a mode and ramp index, reads the faces and their elevation range, and packs these into one xdata
 * buffer. That buffer goes to the drawer picked by the settings style. Last, it regenerates the
 * drawing and refreshes the TIN manager lines.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Ice = LanlaZa.ApplicationServices;
using iced = LanlaZa.ApplicationServices;
using System.Linq;
using System.Windows.Forms;
using LanlaZa.ApplicationServices;
using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.Topography_VMs;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;
using String = System.String;
using Teigha.Runtime;

namespace Singletons
{
    internal partial class TinCommands2
    {
        public static void SaveTinSettings(string tinKey, CYLAVIO.ViewModels.Topography_VMs.TIN_Settings_VM settings)
        {
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
            Teigha.DatabaseServices.ObjectIdCollection ids = TinFaceIdCollector.GetObjectIds(tinKey);
            // The lock check uses the layer of one face, picked by a constant index, as the layer
            // of the whole TIN.
            string tinLayer = EntityLayerNameReader.GetLayerOf(ObjectIdAt.Get(ids, ResourceConstants.ReadInt32(226852)));
            if (LayerLockChecker.IsLayerLocked(document, tinLayer))
            {
                // Returning here comes before any xdata read, layer creation or drawing, so a
                // locked layer leaves the drawing unchanged.
                SlotHolder046.ReportError(StringTable.ReadInternedString(191691));
                return;
            }
            Teigha.DatabaseServices.ResultBuffer xdata = XdataReader.Read(ObjectIdAt.Get(ids, ResourceConstants.ReadInt32(226856)), CYLAVIO.Settings.XdataApps.xDataTinApp);
            // Missing TIN xdata ends the method silently, without the error report used for a
            // locked layer.
            if (ResultBufferIdentityComparer.AreSame(xdata, null)) return;
            Teigha.DatabaseServices.TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
            int mode = ResourceConstants.ReadInt32(226860);
            bool flag = (byte)ResourceConstants.ReadInt32(226864) != 0;
            // The starting mode is replaced at once by the colour class count. The flag is then
            // set by two threshold tests on that count, and a set flag with plain style swaps the
            // mode for a constant.
            mode = TinColourClassCountGetter.GetClassCount(settings);
            if (mode > ResourceConstants.ReadInt32(226868)) flag = (byte)ResourceConstants.ReadInt32(226872) != 0;
            if (mode == ResourceConstants.ReadInt32(226876)) flag = (byte)ResourceConstants.ReadInt32(226880) != 0;
            mode = !(!flag || !TinPlainStyleChecker.IsPlainStyle(settings)) ? ResourceConstants.ReadInt32(226884) : mode;
            // Only colour ramp style reads the ramp index from settings; every other style stores
            // a constant index.
            int rampIndex = TinColorRampStyleReader.IsColorRampStyle(settings) ? TinColorRampIndexReader.GetRampIndex(settings) : ResourceConstants.ReadInt32(226888);
            System.Collections.Generic.List<CYLAVIO.Models.Topography.TriFace> triFaces = TriFaceListBuilder.ReadTriFaces(ids, ResourceConstants.ReadDouble(226892));
            System.Collections.Generic.List<Teigha.DatabaseServices.Face> faces = ObjectIdFaceCollector.ReadFaces(ids);
            // The minimum and maximum are taken over the tri faces read above. They are written to
            // the xdata and also passed to the elevation drawer.
            double minElevation = TriFaceMinElevationCalculator.Compute(triFaces);
            double maxElevation = MaxElevationCalculator.Compute(triFaces);
            string name = TinSettingsNameReader.GetName(settings);
            string layerName = TinSettingsVmNameReader.GetLayerName(settings);
            // Plain or elevation style overwrites the mode computed above, so that result is kept
            // only when neither check holds.
            if (TinPlainStyleChecker.IsPlainStyle(settings)) mode = ResourceConstants.ReadInt32(226900);
            else if (TinElevationStyleChecker.IsElevationStyle(settings)) mode = ResourceConstants.ReadInt32(226904);
            // Only plain style makes sure the target layer exists before drawing; the other
            // drawers are handed the layer name as is.
            if (TinPlainStyleChecker.IsPlainStyle(settings)) DatabaseLayerAdder.EnsureLayer(database, layerName, ResourceConstants.ReadInt32(226908) != 0, (short)ResourceConstants.ReadInt32(226912));
            Teigha.DatabaseServices.ResultBuffer buffer = ResultBufferFactory.Create();
            // Entries go in a fixed order: app name, formatted TIN name, minimum, maximum, mode
            // with ramp index, then a fixed string. Every drawer gets this same buffer.
            ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(226916), CYLAVIO.Settings.XdataApps.xDataTinApp));
            ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(226920), SingletonHolder06815.FormatMessage(name)));
            ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(226924), DoubleBoxer.Box(ref minElevation)));
            ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(226928), DoubleBoxer.Box(ref maxElevation)));
            // Mode and ramp index are joined by a separator string, so both are stored in one
            // xdata value.
            ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(226932), string.Concat(IntegerToStringConverter.ToText(ref mode), StringTable.ReadInternedString(29358), IntegerToStringConverter.ToText(ref rampIndex))));
            ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(226936), StringTable.ReadInternedString(191809)));
            Teigha.DatabaseServices.ResultBuffer xdataBuffer = buffer;
            Teigha.DatabaseServices.ObjectIdCollection created = ObjectIdCollectionFactory.Create();
            // Styles are checked in order, ramp, then plain, then elevation. If none match, no
            // faces are drawn, but the regen and refresh below still run.
            if (TinColorRampStyleReader.IsColorRampStyle(settings))
            {
                // The ramp is chosen from settings.ColorRamps by the ramp index, and the class
                // count is read again here instead of reusing mode.
                created = TinFaceColorRampDrawer.DrawColorRamp(triFaces, layerName, ColourRampListSelector.Get(settings.ColorRamps, TinColorRampIndexReader.GetRampIndex(settings)), xdataBuffer, ResourceConstants.ReadInt32(226940) != 0, TinColourClassCountGetter.GetClassCount(settings));
            }
            else if (TinPlainStyleChecker.IsPlainStyle(settings))
            {
                created = TinFaceSingleClassDrawer.DrawPlain(triFaces, layerName, xdataBuffer);
            }
            else if (TinElevationStyleChecker.IsElevationStyle(settings))
            {
                created = TinGradientFaceDrawer.DrawElevation(triFaces, layerName, minElevation, maxElevation, xdataBuffer);
            }
            // Regenerating before the refresh puts the new faces on screen before the TIN manager
            // lines are updated.
            DrawingRegenerator.Regen(SingletonHolder1052.GetEditor(document));
            bool refreshed = TinManagerLinesRefresher.Refresh(TinManagerViewModelGetter.Get());
        }
    }
}
