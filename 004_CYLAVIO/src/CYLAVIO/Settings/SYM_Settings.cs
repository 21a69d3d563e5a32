/*
 * Holds the current point symbol settings as static fields, filled from the local user settings no
 * later than the first time one of the fields is read.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.Settings
{
    public static class SYM_Settings
    {
        /// <summary>
        /// The two symbols are built from the same arguments but are separate objects, so changing
        /// one does not change the other.
        /// </summary>
        public static PointSymbol currentSymbol = new PointSymbol(brivobex_userSettings.local.SymbolName, new BlockImageData(brivobex_userSettings.local.SymbolName, Paths.executableThumbnailsPath + "ESRI_Vector_TrueType.svg"), "54");
        public static PointSymbol csvCurrSymbol = new PointSymbol(brivobex_userSettings.local.SymbolName, new BlockImageData(brivobex_userSettings.local.SymbolName, Paths.executableThumbnailsPath + "ESRI_Vector_TrueType.svg"), "54");
        public static double rotation = brivobex_userSettings.local.Rotation;
        /// <summary>
        /// The scale is the product of the two settings, for example SYMSCALE 2 and Mat_X 0.5 give
        /// 1.
        /// </summary>
        public static double scale = brivobex_userSettings.local.SYMSCALE * brivobex_userSettings.local.Mat_X;
    }
}
