/*
 * Builds the file and folder locations the add-in loads from, once, on first use of Paths. These
 * are the block and thumbnail folders inside the plugin bundle, the drawing files with symbol and
 * north-arrow blocks, a temporary folder, and one menu file per interface language. Every location
 * is rooted at the host's ROAMINGAPPDATA system variable, read when the field is initialized, so a
 * later change to that variable does not move these paths.
 */
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Settings
{
    /// <summary>
    /// Holds constant settings for paths where executables files are located
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Folder paths end in a backslash so a file name can be appended directly, as the two
        /// drawing paths below do.
        /// </summary>
        public static string executableBlockPath = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\Autodesk\\ApplicationPlugins\\CYLAVIO.CivilBundle.bundle\\Contents\\blocks\\";
        public static string executableThumbnailsPath = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\Autodesk\\ApplicationPlugins\\CYLAVIO.CivilBundle.bundle\\Contents\\thumbnails\\";
        public static string tempLegendPath = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\Autodesk\\ApplicationPlugins\\CYLAVIO.CivilBundle.bundle\\Contents\\temp_legend\\";

        /// <summary>
        /// Static fields initialize top to bottom; moving these above executableBlockPath would
        /// leave it null here, and the result would be the bare file name.
        /// </summary>
        public static string symbolsDwgFilePath = executableBlockPath + "CYLAVIO_Symbol_Blocks.dwg";
        public static string NorthArrowDwgFilePath = executableBlockPath + "SPD_North_Arrow_Demo.dwg";

        /// <summary>
        /// Unlike the folders above, this is the roaming folder itself with no trailing separator.
        /// </summary>
        public static string QRFilePath = Application.GetSystemVariable("ROAMINGAPPDATA").ToString();

        /// <summary>
        /// The .cuix and .cui paths in this class sit in the same CuiMenu folder and differ only by
        /// the language in the file name.
        /// </summary>
        public static string cuixPath = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64.cuix";

        /// <summary>
        /// Evaluated once at class initialization, so every reader shares the one folder path it
        /// returns.
        /// </summary>
        public static string tempPath = PathAndFileName.CreateTemporaryFolder();

        public static string cuixPathEnglish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Eng.cuix";
        public static string cuixPathSpanish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Spanish.cuix";
        public static string cuixPathPolish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Polish.cuix";
        public static string cuixPathGreek = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Greek.cuix";
        public static string cuixPathPortuguese = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Portuguese_BR.cuix";
        public static string cuixPathCZech = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_CZech.cuix";
        public static string cuixPathFrench = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_French.cuix";
        public static string cuixPathTurkish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Turkish.cuix";

        public static string cuiPathEnglish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Eng_Cad.cui";
        public static string cuiPathSpanish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Spanish_Cad.cui";
        public static string cuiPathPolish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Polish_Cad.cui";
        public static string cuiPathPortuegese = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Portuguese_BR_Cad.cui";
        public static string cuiPathGreek = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Greek_Cad.cui";
        public static string cuiPathTurkish = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Turkish_Cad.cui";
        public static string cuiPathFrench = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_French_Cad.cui";
        public static string cuiPathCzech = Application.GetSystemVariable("ROAMINGAPPDATA") + "\\CYLAVIO\\CuiMenu\\CYLAVIO3.6_x64_Czech_Cad.cui";

    }
}
