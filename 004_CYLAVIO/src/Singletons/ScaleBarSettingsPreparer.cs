using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ScaleBarSettingsPreparer
    {
        // What the scale bar needs in the drawing before its dialog opens, the steps of
        // CartoGraphySettings.assureScaleBarSettings (left out: written for another host) done as
        // Cadaster_Settings.assureSettings does them: its text style, its layer, its xdata name.
        internal static void Run()
        {
            TextStyleIds.SCALEBAR_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.ScaleBarTS, FontFile = TextStyles.Arial });
            Utils.addLayer(Layers.ScaleBarLayer, false, (short)LineWeight.ByLineWeightDefault);
            Utils.checkRegApp(XdataApps.carto_SB_XDataAppName);
        }
    }
}
