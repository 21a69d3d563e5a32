using LanlaZa.ApplicationServices;

namespace CYLAVIO.Globals
{
    /// <summary>The host application as the helpers reach it: its active drawing.</summary>
    public static class AcadApp
    {
        public static Document Document => Application.DocumentManager.MdiActiveDocument;
    }

    /// <summary>Values several screens share while the program runs.</summary>
    public static class SharedProperties
    {
        /// <summary>Whether the TIN statistics are shown: the last dataset toggled decides.</summary>
        public static bool FormTINStatView { get; set; }
    }
}

namespace CYLAVIO.Globals.LOC
{
    /// <summary>Caption lookup by key, handed on to the views' LanguageManager.</summary>
    public static class LOC
    {
        public static string GetString(string key) => CYLAVIO.Views.LanguageManager.GetString(key);
    }
}
