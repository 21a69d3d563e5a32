/*
 * Maps each kind of drawn object to the name of the drawing layer it is placed on. The names are
 * grouped by feature: imported data, contours, cross sections, road alignments, cadastral plots,
 * sheet layouts, point labels and label tables. They are mutable static strings set when the class
 * is first used, so a value assigned at run time is seen by every later reader. Several fields
 * hold the same name, which puts their objects on one layer.
 */
namespace CYLAVIO.Settings
{
    /// <summary>
    /// Holds constant settings for layers (Text for contours, Lines for XSection lines, etc.)
    /// </summary>
    public static class Layers
    {
        public static string BUFFER = "BUFF";
        public static string KMLpointLayerName = "SP_POINT";
        public static string KMLpolylineLayerName = "SP_P_LINE";
        public static string KMLpolygonLayerName = "SP_POLYGON";
        public static string KMLhatchLayerName = "SP_HATCH";
        public static string LasLayer = "SP_LAS";
        public static string TinLayer = "SP_TIN";
        public static string IndexContLayer = "INDEX_CONTOURS";
        public static string IntContLayer = "INTERMEDIATE_CONTOUR";
        public static string ContLabelLayer = "SP_CONTOUR_LABEL";
        public static string xLines_Layer = "CYLAVIO_XSEC_LINES";
        public static string xLinesText_Layer = "";

        /// <summary>
        /// Layers for road alignment drawing: major and minor chainage ticks, their text and the
        /// alignment line itself.
        /// </summary>
        public static string RD_MajorTick_Layer = "CYLAVIO_MAJOR_TICK";
        public static string RD_MinorTick_Layer = "CYLAVIO_MINOR_TICK";
        public static string RD_Chainge_TEXT_Layer = "CYLAVIO_CH_TEXT";
        public static string CYLAVIO_Alignment_Layer = "CYLAVIO_ALIGNMENT";

        public static string xSec_Profile_Layer = "CYLAVIO_XSEC_PROF";
        public static string xSec_GridLines_Layer = "CYLAVIO_XSEC_HLINES";
        public static string xSec_GridText_Layer = "CYLAVIO_XSEC_HTEXT";
        public static string xSec_Table_Layer = "CYLAVIO_XSEC_TABLE";
        public static string xSec_NSL_Layer = "CYLAVIO_XSEC_NSL_LINE";
        public static string xSec_Title_Layer = "CYLAVIO_TEXT";
        public static string OffsetElevBlock = "indicator_lines";

        public static string xSec_Border_Layer = "CYLAVIO border";

        /// <summary>
        /// Copied from Cadaster_Settings once, when Layers is first initialized, so a later change
        /// to Cadaster_Settings.PLOT_BOUNDARY is not picked up here. The three fields below copy
        /// this value, which puts plot numbers, dimensions and areas on the boundary layer. They
        /// must stay below this field, because static fields initialize in textual order and
        /// reading it earlier would give null.
        /// </summary>
        public static string PLOT_BOUNDARY = Cadaster_Settings.PLOT_BOUNDARY;
        public static string LYR_PLOTNUM = PLOT_BOUNDARY;
        public static string LYR_DIM = PLOT_BOUNDARY;
        public static string LYR_AREA = PLOT_BOUNDARY;
        public static string LYR_TableGrid = "SP_TABLE_GRID";
        public static string LYR_TableHeader = "SP_TABLE_HEADER";
        public static string LYR_TableData = "SP_TABLE_DATA";
        public static string SbLayer = "SP_SCALE_BAR_LINE";

        /// <summary>
        /// Defpoints is the CAD layer that by convention is not plotted, and two fields here name
        /// it.
        /// </summary>
        public static string lyrDefPoints = "Defpoints";
        public static string SheetsLayer = "SP_SHEET_LAY";
        public static string DPLayer = "Defpoints";
        public static string LabelsLayer = "SP_LAYOUT_LABELS";
        public static string LabelsTickLayer = "SP_LABELS_TICK";
        public static string GridLinesLayer = "SP_GRID_LINE";
        public static string IndexPlanLayer = "SP_INDEX";
        public static string ScaleBarLayer = "SP_SCALE_BAR_LINE";
        public static string QrCodeLayer = "SP_QRCODE";
        public static string NorthArrowLayer = "SP_SUN";
        public static string LYR_LineTableData = "GRID_DATA";
        public static string LYR_BlockTableData = "BLOCK_GRID_DATA";
        public static string LYR_CsvPoints = "SP_POINT_CSV";

        /// <summary>
        /// Point ID, elevation and code text each get their own layer, so one can be hidden or
        /// frozen without the others.
        /// </summary>
        public static string lyrPID = "SP_POINT_ID";
        public static string lyrElev = "SP_POINT_ELEV";
        public static string lyrCode = "SP_POINT_CODE";
        public static string lyrNode = "SP_NODES";

        public static string LYR_Legend = "SP_LEGENDS";

        public static string LYR_CRS_INFO = "SP_CRS_INFO";
        public static string LYR_GEOJSON = "SP_GEOJSON";
        public static string LYR_TINID_POINT = "SP_TINID_POINT";
        public static string LYR_TINID_TEXT = "SP_TINID_TEXT";
        public static string LYR_XYZ_POINT = "SP_XYZ_POINT";
        public static string LYR_TXT_POINT = "SP_TEXT_POINT";
        public static string LYR_GEOTIFF_POINT = "SP_GEOTIFF_POINT";
        public static string LYR_GEOTIFF_LEGEND = "SP_GEOTIFF_CELL";
        public static string LYR_ASCIIGRID_POINT = "SP_ASCIIGRID_POINT";

        public static string LYR_LBL_TABLE = "SP_LABEL_TABLE";
        public static string LYR_LBL_LINDIM = "SP_LABEL_LINDIM";
        public static string LYR_LBL_ANGDIM = "SP_LABEL_ANGDIM";
        public static string LYR_LBL_VERTEX = "SP_LABEL_VERTEX";

    }
}
