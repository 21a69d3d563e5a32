/*
 * Makes sure the current drawing has the text styles, layers and XData application names that the
 * cartography tools need before they draw. Each method creates the text styles through
 * CAD.CreateTextStyle and stores the returned ids in the shared TextStyleIds fields. It then
 * assures layers, using the frozen flag and state from the local user settings, and registers the
 * XData applications. Both methods read brivobex_userSettings.local each time they run, so
 * settings changed between calls take effect.
 */
using Autodesk.AutoCAD.DatabaseServices;
using CYLAVIO.Cartography;
using CYLAVIO.engine;

namespace CYLAVIO.Settings
{
    public static class CartoGraphySettings
    {
        /// <summary>
        /// Covers only the scale bar, with one text style, one layer and one XData application.
        /// </summary>
        public static void assureScaleBarSettings()
        {
            // The fifth argument is true only when MAINSUBLANG equals SAUDI_ARABIA; the font names
            // come straight from the user settings.
            TextStyleIds.SCALEBAR_TS_Id = CAD.CreateTextStyle(TextStyles.ScaleBarTS, CAD.current_Database, false, false, brivobex_userSettings.local.MAINSUBLANG == MAINSUBLANGID.SAUDI_ARABIA, brivobex_userSettings.local.TRUETYPEFONT, brivobex_userSettings.local.BIGFONT);
            // Any nonzero LYRFRZN counts as frozen, so 0 gives false and 1 or 2 give true;
            // LYRSTATE is cast to short before it is passed.
            brivobex_layerUtility.assureLayer(Layers.ScaleBarLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            XDataAppUtils.AssureRegApp(XdataApps.carto_SB_XDataAppName);
        }

        /// <summary>
        /// Repeats the scale bar setup and adds three more text styles, seven more layers and four
        /// more XData applications, which makes four styles, eight layers and five applications in
        /// all.
        /// </summary>
        public static void assureAtlasSettings()
        {
            TextStyleIds.SCALEBAR_TS_Id = CAD.CreateTextStyle(TextStyles.ScaleBarTS, CAD.current_Database, false, false, brivobex_userSettings.local.MAINSUBLANG == MAINSUBLANGID.SAUDI_ARABIA, brivobex_userSettings.local.TRUETYPEFONT, brivobex_userSettings.local.BIGFONT);
            TextStyleIds.GRIDLABEL_TS_Id = CAD.CreateTextStyle(TextStyles.GridTS, CAD.current_Database, false, false, brivobex_userSettings.local.MAINSUBLANG == MAINSUBLANGID.SAUDI_ARABIA, brivobex_userSettings.local.TRUETYPEFONT, brivobex_userSettings.local.BIGFONT);
            TextStyleIds.SHEETNUM_TS_Id = CAD.CreateTextStyle(TextStyles.SheetNumTS, CAD.current_Database, false, false, brivobex_userSettings.local.MAINSUBLANG == MAINSUBLANGID.SAUDI_ARABIA, brivobex_userSettings.local.TRUETYPEFONT, brivobex_userSettings.local.BIGFONT);
            TextStyleIds.INDEXPLAN_TS_Id = CAD.CreateTextStyle(TextStyles.IndexPlanTS, CAD.current_Database, false, false, brivobex_userSettings.local.MAINSUBLANG == MAINSUBLANGID.SAUDI_ARABIA, brivobex_userSettings.local.TRUETYPEFONT, brivobex_userSettings.local.BIGFONT);
            // Each layer gets the same frozen flag and state that the scale bar layer gets.
            brivobex_layerUtility.assureLayer(Layers.ScaleBarLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.SheetsLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.LabelsLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.LabelsTickLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.GridLinesLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.IndexPlanLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.DPLayer, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            brivobex_layerUtility.assureLayer(Layers.lyrDefPoints, brivobex_userSettings.local.LYRFRZN != 0, (short)brivobex_userSettings.local.LYRSTATE);
            // Registers the XData application names that the atlas code can attach data under.
            XDataAppUtils.AssureRegApp(XdataApps.carto_SB_XDataAppName);
            XDataAppUtils.AssureRegApp(XdataApps.carto_SYM_XDataAppName);
            XDataAppUtils.AssureRegApp(XdataApps.carto_NA_XDataAppName);
            XDataAppUtils.AssureRegApp(XdataApps.AtlasAppName);
            XDataAppUtils.AssureRegApp(XdataApps.AlignAtlasAppName);
        }
    }
}
