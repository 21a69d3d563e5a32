namespace CYLAVIO.Settings;

/// <summary>
/// Names under which drawing data tags and the dictionary are stored on entities; changing one
/// leaves data already in saved drawings under the old name.
/// </summary>
public static class XdataApps
{
    public static string CARTO_SYM = Singletons.StringTable.ReadInternedString(72219);

    public static string xdata_CARTO_LEGEND = Singletons.StringTable.ReadInternedString(72250);

    public static string xdataXLNapp = Singletons.StringTable.ReadInternedString(72287);

    public static string xdataRDM = Singletons.StringTable.ReadInternedString(72334);

    public static string xdataAlignApp = Singletons.StringTable.ReadInternedString(72375);

    public static string xdataXLSECapp = Singletons.StringTable.ReadInternedString(72428);

    public static string xDataTinApp = Singletons.StringTable.ReadInternedString(72473);

    /// <summary>
    /// A dictionary name, not a registered tag name.
    /// </summary>
    public static string TINMetadataDictName = Singletons.StringTable.ReadInternedString(72500);

    public static string xdataDamsApp = Singletons.StringTable.ReadInternedString(72537);

    public static string ContXDataApp = Singletons.StringTable.ReadInternedString(72558);

    public static string LOT_SD_XDataAppName = Singletons.StringTable.ReadInternedString(72587);

    public static string LOT_SD_INFO = Singletons.StringTable.ReadInternedString(72616);

    public static string carto_SB_XDataAppName = Singletons.StringTable.ReadInternedString(72655);

    /// <summary>
    /// Reads the same string id as CARTO_SYM, so both fields hold the same name.
    /// </summary>
    public static string carto_SYM_XDataAppName = Singletons.StringTable.ReadInternedString(72219);

    public static string carto_NA_XDataAppName = Singletons.StringTable.ReadInternedString(72684);

    public static string carto_GRID_XDataAppName = Singletons.StringTable.ReadInternedString(72715);

    public static string AtlasAppName = Singletons.StringTable.ReadInternedString(72736);

    public static string AlignAtlasAppName = Singletons.StringTable.ReadInternedString(72763);

    public static string importCSVApp = Singletons.StringTable.ReadInternedString(72790);

    public static string HecRasApp = Singletons.StringTable.ReadInternedString(72815);
}
