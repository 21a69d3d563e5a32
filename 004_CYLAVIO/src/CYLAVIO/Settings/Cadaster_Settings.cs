/*
 * Holds the cadaster labelling configuration in public static fields: layer names, text style
 * names, text heights, label offset, decimal counts, on/off flags, suffixes and units.
 * readSettings fills most of these fields from the user settings. assureSettings makes sure the
 * drawing has the matching layers, registered application names and text styles. saveLabelSettings
 * copies the three label flags and three style names into an xrecord of the active drawing.
 * assureSettings creates layers from whatever the LYR_ fields hold when it runs, so calling
 * readSettings first gives the user's layer names instead of the built-in defaults.
 */
using CYLAVIO.Models;
using System;
using System.Data;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Geodetic;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace CYLAVIO.Settings
{
    public static class Cadaster_Settings
    {
        /// <summary>
        /// These are the default style names. saveLabelSettings stores these fields, but
        /// assureSettings creates its styles from the TextStyles names directly, so changing these
        /// fields alone does not change which styles exist in the drawing.
        /// </summary>
        public static string TS_PARCEL = TextStyles.PlotNumTS;
        public static string TS_EDGE = TextStyles.PlotEdgeTS;
        public static string TS_AREA = TextStyles.PlotAreaTS;

        /// <summary>
        /// readSettings never replaces the boundary layer name. The other three defaults equal the
        /// fallbacks readSettings uses when a stored layer name is empty.
        /// </summary>
        public static string PLOT_BOUNDARY = "Cadaster_Boundary";
        public static string LYR_PLOTNUM = "Parcel_IDs";
        public static string LYR_DIM = "Cadaster_Dimension";
        public static string LYR_AREA = "Cadaster_Areas";



        /// <summary>
        /// These stay zero until readSettings runs. EdgeOffset then either comes from the stored
        /// offset or is derived from thEdge.
        /// </summary>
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

        /// <summary>
        /// readSettings replaces apu and edgeLANNODEX from the unit tables but leaves lannodex at
        /// its constructed value.
        /// </summary>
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
        /// Converts square metres to acres, e.g. 10,000 m² × 0.000247097 ≈ 2.471 acres.
        /// </summary>
        public static double M2_TO_ACRE = 0.000247097;

        // Texts the cadaster commands show or store that no table holds: each is its own name.
        public static string CADENTA_SP = "CADENTA_SP";
        public static string LOT_DESIGNATOR_PPF = "LOT_DESIGNATOR_PPF";
        public static string ErrorWhileMouseMove = "ErrorWhileMouseMove";

        /// <summary>
        /// Writes the three label flags as "1"/"0" strings, then the three text style names, in
        /// that fixed order, so whatever reads the xrecord back must take the six values by
        /// position.
        /// </summary>
        public static void saveLabelSettings()
        {
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            LanlaZa.EditorInput.Editor ed = doc.Editor;

            ResultBuffer XSettings = new ResultBuffer();

            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, placeParcelIdLabels ? "1" : "0"));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, placeAreaLabels ? "1" : "0"));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, placeEdgeLabels ? "1" : "0"));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, TS_PARCEL));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, TS_AREA));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, TS_EDGE));

            // These values are written to the drawing under CADASTER_SETTINGS_APP_NAME, while
            // readSettings reads the user settings that the cadaster settings dialog saves.
            doc.addXrecordData(XdataApps.CADASTER_SETTINGS_APP_NAME, "CYLAVIO Cadaster Settings", XSettings);
        }

        /// <summary>
        /// Loads layer names, text heights, offsets, decimal places, flags, suffixes and units from
        /// the user settings into the static fields, falling back to defaults where stored values are
        /// empty or match TXT_0_15.
        /// </summary>
        public static void readSettings()
        {

            // An empty stored layer name falls back to the same default the field starts with.
            LYR_AREA =
                (Properties.Settings.Default.lypAreaLayer == "")
                ? "Cadaster_Areas" : Properties.Settings.Default.lypAreaLayer;

            LYR_DIM =
                (Properties.Settings.Default.lypEdgeLayer == "")
                ? "Cadaster_Dimension" : Properties.Settings.Default.lypEdgeLayer;

            LYR_PLOTNUM =
                (Properties.Settings.Default.lypIdLayer == "")
                ? "Parcel_IDs" : Properties.Settings.Default.lypIdLayer;


            // A stored height equal to TXT_0_15 is replaced by a preset: TXT_0_60 for edges and
            // parcel IDs, TXT_0_45 for areas. Any other value is used as stored.
            thEdge =
                Convert.ToDouble(Properties.Settings.Default.thEdge) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                Convert.ToDouble(TextStyleComboBox.TXT_0_60) :
                Convert.ToDouble(Properties.Settings.Default.thEdge);

            thPlotArea =
                Convert.ToDouble(Properties.Settings.Default.thArea) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                Convert.ToDouble(TextStyleComboBox.TXT_0_45) :
                Convert.ToDouble(Properties.Settings.Default.thArea);

            thPlotNum =
                Convert.ToDouble(Properties.Settings.Default.thID) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                Convert.ToDouble(TextStyleComboBox.TXT_0_60) :
                Convert.ToDouble(Properties.Settings.Default.thID);

            // This must come after the thEdge assignment. When the stored offset equals TXT_0_15,
            // the offset becomes half the already resolved edge height, e.g. thEdge 2.0 gives
            // EdgeOffset 1.0.
            EdgeOffset = Convert.ToDouble(Properties.Settings.Default.pointOffset) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                thEdge / 2.0 :
                Convert.ToDouble(Properties.Settings.Default.pointOffset);



            nodArea = Convert.ToInt32(Properties.Settings.Default.nodArea);

            nodEdge = Convert.ToInt32(Properties.Settings.Default.nodEdge);


            // Flags are stored as booleans and pass through an integer unchanged.
            appendSuperscript = Convert.ToBoolean(Convert.ToInt32(Properties.Settings.Default.squareSC));
            radiusForArcs = Convert.ToBoolean(Convert.ToInt32(Properties.Settings.Default.arcRadius));

            placeAreaLabels = Convert.ToBoolean(Convert.ToInt32(Properties.Settings.Default.placeAreaLabels));
            placeEdgeLabels = Convert.ToBoolean(Convert.ToInt32(Properties.Settings.Default.placeEdgeLabels));
            placeParcelIdLabels = Convert.ToBoolean(Convert.ToInt32(Properties.Settings.Default.placeParcelIdLabels));

            areaSuffix =
                Properties.Settings.Default.areaSuffix;

            edgeSuffix =
                Properties.Settings.Default.edgeSuffix;

            // Area units come from the lenient table load and edge units from the regular one. The
            // area unit is picked by the stored index, and the edge unit by its stored code, which
            // defaults to "m" when empty.
            DataTable areaUnits = BlockExporter.LoadPointTableLenient();
            DataTable edgeUnits = BlockExporter.LoadPointTable();

            string edgeUnit =
                (Properties.Settings.Default.edgeLannodexCode == "")
                ? "m" : Properties.Settings.Default.edgeLannodexCode;

            int areaUnitIndex = Convert.ToInt32(Properties.Settings.Default.apuIndex);

            apu = areaUnits.getAPU(areaUnitIndex);
            edgeLANNODEX = edgeUnits.getLANNODEX(edgeUnit);

        }
        public static void assureSettings()
        {
            // All four layers get a 0.70 mm lineweight. PLOT_BOUNDARY keeps its fixed name, while
            // the other three use whatever names readSettings may have set.
            Utils.addLayer(PLOT_BOUNDARY, false, (short)LineWeight.LineWeight070);
            Utils.addLayer(LYR_PLOTNUM, false, (short)LineWeight.LineWeight070);
            Utils.addLayer(LYR_DIM, false, (short)LineWeight.LineWeight070);
            Utils.addLayer(LYR_AREA, false, (short)LineWeight.LineWeight070);

            // Xdata in a drawing must sit under a registered application name, so both names are
            // registered here.
            Utils.checkRegApp(XdataApps.LOT_SD_XDataAppName);
            Utils.checkRegApp(XdataApps.LOT_SD_INFO);

            // Each call stores the ids returned by createTextStyle in TextStyleIds, replacing any
            // earlier ids. The three styles all use the Arial font file.
            TextStyleIds.EDGE_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.PlotEdgeTS, FontFile = TextStyles.Arial });
            TextStyleIds.AREA_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.PlotAreaTS, FontFile = TextStyles.Arial });
            TextStyleIds.PARCELID_TS_Id = Drawing.createTextStyle(new TextStyleData { Name = TextStyles.PlotNumTS, FontFile = TextStyles.Arial });
        }

    }
}
