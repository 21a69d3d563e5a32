/*
 * Default labelling options kept in static fields. Some are fixed, such as the empty prefix and
 * suffix, the comma delimiter and start number 1; the rest are copied once from the local user
 * settings, with the stored integers cast to the label enums.
 */
using CYLAVIO.Enums;

namespace CYLAVIO.Settings
{
    public static class defaultLblpSettings
    {
        public static double ScaleFactor = brivobex_userSettings.local.LB_Factor;
        public static string prefix = string.Empty;
        public static string suffix = string.Empty;
        /// <summary>
        /// A numeric format string with three decimal places.
        /// </summary>
        public static string precision = "0.000";
        public static string delimeter = ",";
        public static int startNum = 1;
        public static string startChar = "A";
        public static int increment = 1;
        /// <summary>
        /// A cast does not check the value, so an integer that matches no member stays in the field
        /// as that number.
        /// </summary>
        public static LabelContentType contentType = (LabelContentType)brivobex_userSettings.local.LB_ContentType;
        public static BearingType BearingType = (BearingType)brivobex_userSettings.local.LB_BrgType;
        public static BearingFormat BBearingFormat = (BearingFormat)brivobex_userSettings.local.LB_BrgFormat;
        public static TextOrientation textOrientation = (TextOrientation)brivobex_userSettings.local.LB_Orientation;
        public static LabelPosition labelPosition = (LabelPosition)brivobex_userSettings.local.LB_Position;
        public static ArcLabelPosition arclabelPosition = (ArcLabelPosition)brivobex_userSettings.local.LB_Arc_Position;
        public static double textHeight = brivobex_userSettings.local.LB_Texthieght;
        public static string labelLayer = brivobex_userSettings.local.LB_layer;
        public static string TextStyle = brivobex_userSettings.local.LB_TEXTSTYLE;
    }
}
