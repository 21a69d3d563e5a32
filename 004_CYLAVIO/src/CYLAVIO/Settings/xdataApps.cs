/*
 * Collects the application and dictionary names that tag extended data in the drawing, plus
 * message keys, plot side codes and a minimum area. Most names are read from
 * Singletons.StringTable when the class initializes, and the rest are literals.
 * RegisterApplication passes a name on to CYLAVIO.Utils.AssureRegApp, while
 * HecRasSettings.assureSettings registers HecRasApp through Singletons.RegAppEnsurer instead. All
 * members are public static and writable.
 */
namespace CYLAVIO.Settings;

public static class XdataApps
{
    /// <summary>
    /// Read from the same string id as carto_SYM_XDataAppName, so both start with equal text, yet
    /// they are separate fields and assigning one does not change the other.
    /// </summary>
    public static string CARTO_SYM = Singletons.StringTable.ReadInternedString(72219);

    public static string xdata_CARTO_LEGEND = Singletons.StringTable.ReadInternedString(72250);

    public static string xdataXLNapp = Singletons.StringTable.ReadInternedString(72287);

    public static string xdataRDM = Singletons.StringTable.ReadInternedString(72334);

    public static string xdataAlignApp = Singletons.StringTable.ReadInternedString(72375);

    public static string xdataXLSECapp = Singletons.StringTable.ReadInternedString(72428);

    public static string xDataTinApp = Singletons.StringTable.ReadInternedString(72473);

    public static string TINMetadataDictName = Singletons.StringTable.ReadInternedString(72500);

    public static string xdataDamsApp = Singletons.StringTable.ReadInternedString(72537);

    public static string ContXDataApp = Singletons.StringTable.ReadInternedString(72558);

    public static string LOT_SD_XDataAppName = Singletons.StringTable.ReadInternedString(72587);

    public static string LOT_SD_INFO = Singletons.StringTable.ReadInternedString(72616);

    public static string carto_SB_XDataAppName = Singletons.StringTable.ReadInternedString(72655);

    public static string carto_SYM_XDataAppName = Singletons.StringTable.ReadInternedString(72219);

    public static string carto_NA_XDataAppName = Singletons.StringTable.ReadInternedString(72684);

    public static string carto_GRID_XDataAppName = Singletons.StringTable.ReadInternedString(72715);

    public static string AtlasAppName = Singletons.StringTable.ReadInternedString(72736);

    public static string AlignAtlasAppName = Singletons.StringTable.ReadInternedString(72763);

    public static string importCSVApp = Singletons.StringTable.ReadInternedString(72790);

    public static string HecRasApp = Singletons.StringTable.ReadInternedString(72815);

    // Names and messages the cadaster, exchange and section commands read that no table holds:
    // each string is its own name.
    public static string PARAMETERS_APP_NAME = "PARAMETERS_APP_NAME";

    public static string CADASTER_SETTINGS_APP_NAME = "CADASTER_SETTINGS_APP_NAME";

    public static string ProjAppName = "ProjAppName";

    public static string LOT_HEADER = "LOT_HEADER";

    public static string HEADER = "HEADER";

    public static string LDS_BRIVOBEX_Msg = "LDS_BRIVOBEX_Msg";

    public static string Cadaster_Output_Option = "Cadaster_Output_Option";

    public static string Cadaster_Side_Option = "Cadaster_Side_Option";

    public static string DINTER_Msg2 = "DINTER_Msg2";

    public static string DINTER_Msg3 = "DINTER_Msg3";

    public static string DINTER_Msg8 = "DINTER_Msg8";

    public static string LOTACT_S_OPT5 = "LOTACT_S_OPT5";

    public static string LOTACT_S_OPT6 = "LOTACT_S_OPT6";

    public static string TEST_Msg1 = "TEST_Msg1";

    public static string TEST_Msg2 = "TEST_Msg2";

    public static string TEST_Msg3 = "TEST_Msg3";

    public static string TEST_Msg4 = "TEST_Msg4";

    /// <summary>
    /// TEST_Msg4 and TEST_MSG4 hold texts that differ only in case, so an ordinal comparison treats
    /// them as different keys.
    /// </summary>
    public static string TEST_MSG4 = "TEST_MSG4";

    public static string PlotMsg = "PlotMsg";

    public static string BRANCHCHECK_MSG1 = "BRANCHCHECK_MSG1";

    /// <summary>The side of a plot segment the highlight marks: none, right or left.</summary>
    public static int PLOT_SIDE_None = 0;

    /// <summary>
    /// These side codes are static fields, not constants, so they cannot serve as case labels in a
    /// switch and could be reassigned at run time.
    /// </summary>
    public static int PLOT_SIDE_Right = 1;

    /// <summary>
    /// With None at 0, Right at 1 and Left at 2, any other side value matches none of these fields.
    /// </summary>
    public static int PLOT_SIDE_Left = 2;

    /// <summary>Smallest area a divided plot may have; a hidden number, so zero.</summary>
    public static double INDI_PLOT_MIN_AREA = 0;

    /// <summary>Registers the application name in the active drawing if it isn't yet.</summary>
    public static void RegisterApplication(string appName) => CYLAVIO.Utils.AssureRegApp(appName);
}
