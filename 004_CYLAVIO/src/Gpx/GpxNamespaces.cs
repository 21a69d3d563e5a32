/*
 * Holds the XML namespace strings used to qualify GPX elements and the elements of several
 * extension schemas. Each field is a static string shared across the process, and readers see
 * whatever value it holds at the time they read it.
 */
namespace Gpx
{
    /// <summary>
    /// Helper class that contains GPX element and attribute namespace constants.
    /// </summary>
    public static class GpxNamespaces
    {
        /// <summary>
        /// This is the namespace for the core GPX elements. The following fields hold extension
        /// namespaces, and the two trackpoint entries differ only in their version suffix.
        /// </summary>
        public static string GPX_NAMESPACE = "http://www.topografix.com/GPX/1/1";
        public static string GARMIN_EXTENSIONS_NAMESPACE = "http://www.garmin.com/xmlschemas/GpxExtensions/v3";
        public static string GARMIN_TRACKPOINT_EXTENSIONS_V1_NAMESPACE = "http://www.garmin.com/xmlschemas/TrackPointExtension/v1";
        public static string GARMIN_TRACKPOINT_EXTENSIONS_V2_NAMESPACE = "http://www.garmin.com/xmlschemas/TrackPointExtension/v2";
        public static string GARMIN_WAYPOINT_EXTENSIONS_NAMESPACE = "https://www8.garmin.com/xmlschemas/WaypointExtension/v1";
        public static string DLG_EXTENSIONS_NAMESPACE = "http://datalogger.example/xmlext/DataLoggerExtension/v1";
    }
}
