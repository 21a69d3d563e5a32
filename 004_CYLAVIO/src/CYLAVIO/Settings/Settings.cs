/*
 * Collects shared settings as public static fields that any code may read or reassign. These are
 * drawing object ids that begin as the default ObjectId, text style, block and message names, a
 * timer value read from ResourceConstants, and layer names copied from Layers.TinLayer. Several
 * fields share one string value, so either name reaches the same style or block.
 */
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Settings
{
    /// <summary>
    /// Each id starts as the default, null ObjectId, which refers to no object, until some code
    /// stores a real id in it.
    /// </summary>
    public static class ObjectIDS
    {
        public static ObjectId polygonId = new ObjectId();
        public static ObjectId viewportId = new ObjectId();
        public static ObjectId lastExtent = new ObjectId();
        public static ObjectId lastVpId = new ObjectId();
    }

    public static class TimeSettings
    {
        /// <summary>
        /// Read once, at the first use of TimeSettings, from the slot right after the last color
        /// ramp entry (43404 + 4 = 43408). Reassigning the field later does not reread the
        /// resource.
        /// </summary>
        public static int timer = ResourceConstants.ReadInt32(43408);

    }

    public static class TextStyles
    {
        /// <summary>
        /// The values are plain names, not style objects, so changing a field changes only the name
        /// later callers use, not any style already in a drawing.
        /// </summary>
        public static string tsTitleHeader = "ts_title_header";

        public static string tsHeader = "ts_header";
        public static string tsVerticalLabels = "ts_vertical";
        public static string tsHorizLabels = "ts_horizontal";
        public static string RDM_TS = "RDM_TS";
        public static string XSEC_TS_TITLE = "XSEC_TS_TITLE";
        public static string XSEC_TS_DATA = "XSEC_TS_DATA";
        public static string XSEC_TS_GRID = "XSEC_TS_DATA";

        public static string tsPlotNum = "TS_PLOT_NUM";
        public static string tsPlotArea = "TS_PLOT_AREA";
        public static string tsPlotEdge = "TS_PLOT_EDGE";
        public static string tsLabel = "TS_LABEL";
        public static string tsIP = "TS_IP";
        public static string tsScaleBar = "TS_SCALEBAR";
        public static string tsSheetText = "TS_SHEET_TEXT";
        public static string tsLineCount = "TS_LINE_COUNT";
        public static string tsBlockCount = "TS_BLOCK_COUNT";
        public static string tsLegend = "TS_LEGEND";
        public static string tsTable = "TS_TABLE";
        public static string tsCallOut = "TC_CALL_OUT";
        public static string tsCGRID = "TS_CGRID";

        /// <summary>
        /// These three repeat the values of tsPlotArea, tsPlotEdge and tsPlotNum, so both spellings
        /// reach one style; changing one field without its twin splits them.
        /// </summary>
        public static string PlotAreaTS = "TS_PLOT_AREA";
        public static string PlotEdgeTS = "TS_PLOT_EDGE";
        public static string PlotNumTS = "TS_PLOT_NUM";

        /// <summary>
        /// ScaleBarTS, IndexPlanTS and SheetNumTS likewise match tsScaleBar, tsIP and tsSheetText.
        /// </summary>
        public static string crsTS = "TS_CRS";
        public static string GridTS = "TS_GRID";
        public static string ScaleBarTS = "TS_SCALEBAR";
        public static string IndexPlanTS = "TS_IP";
        public static string SheetNumTS = "TS_SHEET_TEXT";

        public static string OsmTS = "TS_OPENSTREET_MAP";
        public static string Marine_TS = "TS_MARINE";
        public static string LBL_LINDIM_TS = "TS_LINDIM";
        /// <summary>
        /// Shares the value "TS_TABLE" with tsTable.
        /// </summary>
        public static string LBL_TABLE_TS = "TS_TABLE";
        public static string LBL_ANGDIM_TS = "TS_ANGDIM";

        /// <summary>Font files of the label styles.</summary>
        public static string Arial = "arial.ttf";
        /// <summary>
        /// Same font file as Arial, but held in a separate field, so reassigning Arial leaves this
        /// one unchanged.
        /// </summary>
        public static string tsLineCountFont = "arial.ttf";
    }

    public static class SpBlocks
    {
        /// <summary>
        /// Both fields hold "##PointBlock", so the two names resolve to one block.
        /// </summary>
        public static string SP_POINTBLOCK = "##PointBlock";
        public static string OffsetElevBlock = "##PointBlock";
    }

    /// <summary>
    /// As in ObjectIDS, every id here starts as the null ObjectId and none is readonly, so each
    /// holds nothing until some code stores a real style id.
    /// </summary>
    public static class TextStyleIds
    {
        //Profile

        public static ObjectId Profile_TS_TITLE_id = new ObjectId();
        public static ObjectId Profile_TS_HEADER_id = new ObjectId();
        public static ObjectId Profile_TS_HLABEL_id = new ObjectId();
        public static ObjectId Profile_TS_VLABEL_id = new ObjectId();

        //XSEC

        public static ObjectId XSEC_TS_TITLE_id = new ObjectId();

        public static ObjectId XSEC_TS_DATA_id = new ObjectId();
        public static ObjectId XSEC_TS_GRID_id = new ObjectId();
        public static ObjectId XSEC_TS_LineCountId = new ObjectId();
        public static ObjectId XSEC_TS_LegendId = new ObjectId();
        public static ObjectId XSEC_TS_TabledId = new ObjectId();
        public static ObjectId XSEC_TS_BlockCountId = new ObjectId();
        public static ObjectId XSEC_TS_CallOutId = new ObjectId();

        public static ObjectId PARCELID_TS_Id = new ObjectId();

        public static ObjectId EDGE_TS_Id = new ObjectId();

        public static ObjectId AREA_TS_Id = new ObjectId();

        public static ObjectId CSM_TS_Id = new ObjectId();

        public static ObjectId SCALEBAR_TS_Id = new ObjectId();

        public static ObjectId GRIDLABEL_TS_Id = new ObjectId();

        public static ObjectId SHEETNUM_TS_Id = new ObjectId();

        public static ObjectId INDEXPLAN_TS_Id = new ObjectId();

        public static ObjectId CGRIDLABEL_TS_Id = new ObjectId();

        public static ObjectId OSM_TS_Id = new ObjectId();

        public static ObjectId Marine_TS_Id = new ObjectId();

        public static ObjectId LBL_TABLE_TSId = new ObjectId();

        public static ObjectId LBL_LINDIM_TSId = new ObjectId();

        public static ObjectId LBL_ANGDIM_TSId = new ObjectId();
    }

    // Names, messages and prompts the commands read that no table holds: each string is its own
    // name.
    public static class Blocks
    {
        public static string TIN_ELEVATION_POINT = "TIN_ELEVATION_POINT";
        public static string BlkSpotELEV = "BlkSpotELEV";
    }

    /// <summary>Marks in block names and xdata by which a double-click picks its command.</summary>
    public static class SpSettings
    {
        public static string CYLAVIO_BLOCK_PREFIX_FOR_RIGHT_CLICK = "RIGHTCLICK";
        public static string CYLAVIO_BLOCK_PREFIX_FOR_FIRELINE = "FIRELINE";
        public static string CYLAVIO_BLOCK_PREFIX_FOR_LINECOLOR = "LINECOLOR";
        /// <summary>
        /// Unlike the three markers above it, this value is a whole name, equal to its field name.
        /// </summary>
        public static string CYLAVIO_STAMP_BLOCK_NAME = "CYLAVIO_STAMP_BLOCK_NAME";
    }

    public static class Errors
    {
        public static string LicenseRequired = "LicenseRequired";
        public static string NoEntities = "NoEntities";
        public static string XCOVERSNEEDCURVE = "XCOVERSNEEDCURVE";
    }

    public static class Prompts
    {
        public static string TextPoint = "TextPoint";
        public static string PointAlignment = "PointAlignment";
    }

    /// <summary>The line count text style's height and width factor, as another version's line count command creates it (Analysis_Commands.LinetypeCount: height 0, width 1).</summary>
    public static class FontSizes
    {
        /// <summary>
        /// A DWG text style height of 0 leaves the height unfixed, so each text object sets its
        /// own.
        /// </summary>
        public static double LineCountTextSize = 0.0;
        /// <summary>
        /// A width factor of 1.0 keeps characters at their normal width.
        /// </summary>
        public static double LineCountTextAScale = 1.0;
    }

    public static class SettingsDefault
    {
        public static string ProfileDefault = "ProfileDefault";
    }

    /// <summary>The layers generated TINs go to: the TIN layer.</summary>
    public static class DTMSettings
    {
        /// <summary>
        /// Both layer names are copied from Layers.TinLayer once, when DTMSettings is first used,
        /// so a later change to Layers.TinLayer does not reach them. Mesh and contour output share
        /// one layer until one of these fields is reassigned.
        /// </summary>
        public static string GeneratedMeshTinLayerName = Layers.TinLayer;
        public static string GeneratedContourTinLayerName = Layers.TinLayer;
    }
}
