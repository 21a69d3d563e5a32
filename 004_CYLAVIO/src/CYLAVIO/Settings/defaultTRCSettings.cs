/*
 * Static defaults for coordinate precision and the latitude and longitude display, read from the
 * local user settings.
 */
using CYLAVIO.Enums;
using CYLAVIO.Models;

namespace CYLAVIO.Settings
{
    public static class defaultTRCSettings
    {
        public static int XY_NOD = brivobex_userSettings.local.XY_Precision;
        /// <summary>
        /// Any nonzero value turns the display on.
        /// </summary>
        public static bool showLatLong = brivobex_userSettings.local.showLatLong != 0;
        public static LatlongFormat latlonformat = (LatlongFormat)brivobex_userSettings.local.latlongformat;
        /// <summary>
        /// These have no initializer and stay null until code sets them.
        /// </summary>
        public static Projection secProj;
        public static UnitLANNODEX secLannodex;
    }
}
