using CYLAVIO.Models;
using System;
using System.Data;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace CYLAVIO.Settings
{
    /// <summary>
    /// Holds the cadastral labelling settings as static fields shared by the whole process, so a
    /// change made for one drawing stays visible until the next readSettings.
    /// </summary>
    public static partial class Cadaster_Settings
    {
        public static string TS_PARCEL = TextStyles.PlotNumTS;
        public static string TS_EDGE = TextStyles.PlotEdgeTS;
        public static string TS_AREA = TextStyles.PlotAreaTS;

        public static string PLOT_BOUNDARY = "Cadaster_Boundary";
        public static string LYR_PLOTNUM = "Parcel_IDs";
        public static string LYR_DIM = "Cadaster_Dimension";
        public static string LYR_AREA = "Cadaster_Areas";



        public static double thPlotNum = 0.0;
        public static double thPlotArea = 0.0;
        public static double thEdge = 0.0;
        public static double EdgeOffset = 0.0;

        public static int nodArea = 0;
        public static int nodEdge = 0;

        public static bool placeAreaLabels = false;
        public static bool placeEdgeLabels = true;
        public static bool appendSuperscript = false;
        public static bool radiusForArcs = false;
        public static bool placeParcelIdLabels = false;

        public static string lotNumPrefix = "";
        public static string lotNumSuffix = "";
        public static string areaSuffix = "";
        public static string edgeSuffix = "";

        public static UnitLANNODEX lannodex = new UnitLANNODEX();
        public static UnitAPU apu = new UnitAPU();

        public static UnitLANNODEX edgeLANNODEX = new UnitLANNODEX();

        public static ObjectId XSEC_TS_TITLE_id = ObjectId.Null;
        public static ObjectId XSEC_TS_DATA_id = ObjectId.Null;
        public static ObjectId XSEC_TS_GRID_id = ObjectId.Null;

        public static int LOTNUM = 0;
        public static string strLotNum = "";

        public static bool NumericValue = false;
        public static bool traceBoundary = true;


        public static double RD_CL_TEXT_HEIGHT = 0.0;

        /// <summary>
        /// Multiply square metres by this factor to get acres, e.g. 10,000 m² × 0.000247097 ≈ 2.471
        /// acres.
        /// </summary>
        public static double M2_TO_ACRE = 0.000247097;

        // Texts the cadaster commands show or store that no table holds: each is its own name.
        public static string CADENTA_SP = "CADENTA_SP";
        public static string LOT_DESIGNATOR_PPF = "LOT_DESIGNATOR_PPF";
        public static string ErrorWhileMouseMove = "ErrorWhileMouseMove";

        /// <summary>
        /// Makes sure the four layers, the two registered applications and the three label text
        /// styles exist in the active drawing.
        /// </summary>
        public static void assureSettings()
        {
            // Layer names are taken from the fields as they stand, so names loaded by readSettings
            // are used only if it ran before this call.
            Utils.addLayer(PLOT_BOUNDARY, false, (short)LineWeight.LineWeight070);
            Utils.addLayer(LYR_PLOTNUM, false, (short)LineWeight.LineWeight070);
            Utils.addLayer(LYR_DIM, false, (short)LineWeight.LineWeight070);
            Utils.addLayer(LYR_AREA, false, (short)LineWeight.LineWeight070);

            Utils.checkRegApp(XdataApps.LOT_SD_XDataAppName);
            Utils.checkRegApp(XdataApps.LOT_SD_INFO);

            // Heights come from readSettings, so call it first; otherwise the styles are created
            // with the field defaults of 0.0.
            TextStyleIds.EDGE_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.PlotEdgeTS, FontFile = TextStyles.Arial });
            TextStyleIds.AREA_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.PlotAreaTS, FontFile = TextStyles.Arial });
            TextStyleIds.PARCELID_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.PlotNumTS, FontFile = TextStyles.Arial });
        }

    }
}
