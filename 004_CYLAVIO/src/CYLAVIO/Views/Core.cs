namespace CYLAVIO.Views.Core
{
    /// <summary>The look the panels take: "Dark Theme" gives the dark icon set, any other name the light one.</summary>
    public static class Core
    {
        public static string ActiveTheme { get; set; } = "";
    }
}
