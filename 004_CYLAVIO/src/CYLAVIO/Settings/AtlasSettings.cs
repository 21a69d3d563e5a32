/*
 * Holds atlas layout options as public static fields: which sides get labels, grid intervals and
 * grid line drawing, the place and size of the station name and of the ip, qr and sb items, a
 * from/to range and a selected option. Every field but selAtlasName is read from
 * Singletons.ResourceConstants once, when the class is first used, and integer flags become
 * booleans by testing for nonzero. The fields are writable, so any later assignment changes the
 * value for every reader for the rest of the process.
 */
namespace CYLAVIO.Settings;

public static class AtlasSettings
{
    /// <summary>
    /// Any nonzero stored integer gives true, so 0 reads as false while 1 or -1 both read as true;
    /// the same test is used for every flag in this class.
    /// </summary>
    public static bool placeLabels = Singletons.ResourceConstants.ReadInt32(42948) != 0;

    public static bool left = Singletons.ResourceConstants.ReadInt32(42952) != 0;

    public static bool right = Singletons.ResourceConstants.ReadInt32(42956) != 0;

    public static bool top = Singletons.ResourceConstants.ReadInt32(42960) != 0;

    public static bool bottom = Singletons.ResourceConstants.ReadInt32(42964) != 0;

    public static double labelTH = Singletons.ResourceConstants.ReadDouble(42968);

    public static int DivisionCount = Singletons.ResourceConstants.ReadInt32(42976);

    public static double xinterval = Singletons.ResourceConstants.ReadDouble(42980);

    public static double yinterval = Singletons.ResourceConstants.ReadDouble(42988);

    public static double xintervalGL = Singletons.ResourceConstants.ReadDouble(42996);

    public static double yintervalGL = Singletons.ResourceConstants.ReadDouble(43004);

    /// <summary>
    /// Distinct from DrawGridLines below, which differs only in case and is read from its own
    /// constant; setting one leaves the other unchanged.
    /// </summary>
    public static bool drawGridLines = Singletons.ResourceConstants.ReadInt32(43012) != 0;

    public static bool snTobePlaced = Singletons.ResourceConstants.ReadInt32(43016) != 0;

    public static double snX = Singletons.ResourceConstants.ReadDouble(43020);

    public static double snY = Singletons.ResourceConstants.ReadDouble(43028);

    public static double StationNameTextHeight = Singletons.ResourceConstants.ReadDouble(43036);

    public static string StationNameFormat = Singletons.StringTable.ReadInternedString(59857);

    public static bool ipTobePlaced = Singletons.ResourceConstants.ReadInt32(43044) != 0;

    public static double ipX = Singletons.ResourceConstants.ReadDouble(43048);

    public static double ipY = Singletons.ResourceConstants.ReadDouble(43056);

    public static double ipWidth = Singletons.ResourceConstants.ReadDouble(43064);

    public static double ipHeight = Singletons.ResourceConstants.ReadDouble(43072);

    public static bool qrTobePlaced = Singletons.ResourceConstants.ReadInt32(43080) != 0;

    public static double qrX = Singletons.ResourceConstants.ReadDouble(43084);

    public static double qrY = Singletons.ResourceConstants.ReadDouble(43092);

    public static double qrWidth = Singletons.ResourceConstants.ReadDouble(43100);

    public static bool sbTobePlaced = Singletons.ResourceConstants.ReadInt32(43108) != 0;

    public static double sbX = Singletons.ResourceConstants.ReadDouble(43112);

    public static double sbY = Singletons.ResourceConstants.ReadDouble(43120);

    public static double sbDivWidth = Singletons.ResourceConstants.ReadDouble(43128);

    public static double sbTextHeight = Singletons.ResourceConstants.ReadDouble(43136);

    /// <summary>
    /// FromRange and ToRange are read independently, and nothing here checks that FromRange is not
    /// greater than ToRange.
    /// </summary>
    public static int FromRange = Singletons.ResourceConstants.ReadInt32(43144);

    public static int ToRange = Singletons.ResourceConstants.ReadInt32(43148);

    public static int selSettingoption = Singletons.ResourceConstants.ReadInt32(43152);

    /// <summary>
    /// Not loaded from resources: it stays empty until other code assigns an atlas name.
    /// </summary>
    public static string selAtlasName = "";

    public static bool DrawGridLines = Singletons.ResourceConstants.ReadInt32(43156) != 0;
}
