using LanlaZa.ApplicationServices;

namespace CYLAVIO
{
    /// <summary>Small shared routines the drawing code calls.</summary>
    public static class Functions
    {
        /// <summary>Shows on the command line how far a long job has come, in whole percent.</summary>
        public static void setProgressValue(string title, double percent)
        {
            Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage($"\r{title} {percent:F0}%");
        }
    }
}
