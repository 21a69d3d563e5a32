using System.IO;
using LanlaZa.ApplicationServices;

namespace CYLAVIO
{
    /// <summary>Message, file and preference helpers the commands and screens call.</summary>
    public static class Util
    {
        /// <summary>Shows the message in the host's alert box.</summary>
        public static void Msgbox(string message) => Application.ShowAlertDialog(message);

        /// <summary>The path the user picks to save to, or "" when the dialog is cancelled.</summary>
        public static string GetSaveFilePath(string filter, string fileName)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog { Filter = filter, FileName = fileName })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : "";
        }

        /// <summary>Whether another program holds the file open.</summary>
        public static bool IsFileLocked(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>The preferred drawing unit when a drawing stores none: its name and drawing units per metre.</summary>
        public static class Prefs
        {
            public static string mapProj = "m";
            public static double lannodex = 1.0;
        }

        /// <summary>The screens' prompts. The string table is not in the project: like StringTable's, they read as empty.</summary>
        public static class Strings
        {
            public static string CreateAlignAtlasSheetsView_NorthArrowStartPoint => string.Empty;
            public static string CreateAlignAtlasSheetsView_QrCodeLocation => string.Empty;
            public static string CreateAlignAtlasSheetsView_QrCodeLocation_Destination => string.Empty;
            public static string CreateAlignAtlasSheetsView_SheetNumberLocation => string.Empty;
        }
    }
}
