namespace CYLAVIO.Settings
{
    /// <summary>
    /// The user's drawing preferences (symbols, segment labels, coordinates), read once into the
    /// static defaults of SYM_Settings, defaultLblpSettings and defaultTRCSettings.
    /// </summary>
    public class brivobex_userSettings
    {
        public static brivobex_userSettings local = new brivobex_userSettings();

        public string SymbolName = "Point";
        public string BlockLayer = "0";
        public double Rotation = 0;
        public double SYMSCALE = 1;
        public double Mat_X = 1;
        public int LB_ContentType;
        public int LB_BrgType;
        public int LB_BrgFormat;
        public int LB_Orientation;
        public int LB_Position;
        public int LB_Arc_Position;
        public double LB_Factor = 1;
        public double LB_Texthieght = 2.5;
        public string LB_layer = "0";
        public string LB_TEXTSTYLE = "Standard";
        public int XY_Precision = 3;
        public int latlongformat;
        public int showLatLong;
    }
}
