/*
 * Holds the atlas layout options as public static fields, grouped into index-map labels, sheet
 * name, logo, QR code, scale bar, north arrow and numbering. Each field is set by a static
 * initializer that reads a value from ResourceConstants at a fixed offset, or from StringTable for
 * the sheet-name font. The initializers run once, when the class is first touched. After that the
 * fields are ordinary mutable statics, so a change made by any caller is seen by every later
 * reader for the rest of the process.
 */
using Singletons;

namespace CYLAVIO.Settings
{
  public static class AlignAtlasSettings
  {
    // AUTO-LABEL OF THE INDEX MAP SETTINGS
    public static bool placeLabels = ResourceConstants.ReadInt32(42744) != 0;
    // Control visibility of the labels
    public static bool left = ResourceConstants.ReadInt32(42748) != 0;
    /// <summary>
    /// Flags are stored as 32-bit integers and become bools by comparing with zero, so any non-zero
    /// stored value means true.
    /// </summary>
    public static bool right = ResourceConstants.ReadInt32(42752) != 0;
    public static bool top = ResourceConstants.ReadInt32(42756) != 0;
    public static bool bottom = ResourceConstants.ReadInt32(42760) != 0;
    /// <summary>
    /// Offsets step by 4 after an Int32 read and by 8 after a Double read, so each field reads its
    /// own slot without overlap.
    /// </summary>
    public static double labelTH = ResourceConstants.ReadDouble(42764);
    public static int NumberOfDivisions = ResourceConstants.ReadInt32(42772);
    public static double xinterval = ResourceConstants.ReadDouble(42776);
    public static double yinterval = ResourceConstants.ReadDouble(42784);
    public static bool drawGridLines = ResourceConstants.ReadInt32(42792) != 0;


    // SHEET NAME SETTINGS
    public static bool snTobePlaced = ResourceConstants.ReadInt32(42796) != 0;
    public static double snX = ResourceConstants.ReadDouble(42800);
    public static double snY = ResourceConstants.ReadDouble(42808);
    public static double snTH = ResourceConstants.ReadDouble(42816);
    /// <summary>
    /// The only field in this class read from StringTable rather than ResourceConstants.
    /// </summary>
    public static string snTF = StringTable.ReadInternedString(59857);

    // LOGO SETTINGS
    public static bool ipTobePlaced = ResourceConstants.ReadInt32(42824) != 0;
    public static double ipX = ResourceConstants.ReadDouble(42828);
    public static double ipY = ResourceConstants.ReadDouble(42836);
    public static double ipWidth = ResourceConstants.ReadDouble(42844);
    public static double ipHeight = ResourceConstants.ReadDouble(42852);
    // QR CODE SETTINGS
    public static bool qrTobePlaced = ResourceConstants.ReadInt32(42860) != 0;
    public static double qrX = ResourceConstants.ReadDouble(42864);
    public static double qrY = ResourceConstants.ReadDouble(42872);
    /// <summary>
    /// The QR code gets a width but no height field, unlike the logo above it.
    /// </summary>
    public static double qrWidth = ResourceConstants.ReadDouble(42880);

    // SCALE BAR

    public static bool sbTobePlaced = ResourceConstants.ReadInt32(42888) != 0;
    public static double sbX = ResourceConstants.ReadDouble(42892);
    public static double sbY = ResourceConstants.ReadDouble(42900);
    public static double sbDivWidth = ResourceConstants.ReadDouble(42908);

    // NORTH ARROW

    public static bool naTobePlaced = ResourceConstants.ReadInt32(42916) != 0;
    public static double naX = ResourceConstants.ReadDouble(42920);
    public static double naY = ResourceConstants.ReadDouble(42928);



    // OTHER OPTIONS
    // For numbering options

    public static int FromRange = ResourceConstants.ReadInt32(42936);
    /// <summary>
    /// Nothing here enforces any ordering between FromRange and ToRange.
    /// </summary>
    public static int ToRange = ResourceConstants.ReadInt32(42940);
    public static int selSettingoption = ResourceConstants.ReadInt32(42944);
  }
}
