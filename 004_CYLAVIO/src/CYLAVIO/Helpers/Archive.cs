namespace Archive.vagrantLibs.Properties
{
    /// <summary>
    /// The DEM import screen's resource strings. The resource table is not in the project: like
    /// StringTable, every string reads as empty.
    /// </summary>
    public static class Resources
    {
        public static string vag106212 => string.Empty;
        public static string vag116697 => string.Empty;
        public static string vag116704 => string.Empty;
        public static string vag122870 => string.Empty;
        public static string vag122930 => string.Empty;
        public static string vag123108 => string.Empty;
        public static string vag24286 => string.Empty;
        public static string vag30689 => string.Empty;
        public static string vag34572 => string.Empty;
        public static string vag96883 => string.Empty;
    }
}
