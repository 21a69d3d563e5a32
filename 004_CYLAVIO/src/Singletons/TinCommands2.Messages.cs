namespace Singletons
{
    internal partial class TinCommands2
    {
        // The messages of the TIN surface commands. Their message table is not in the project:
        // like StringTable, each reads as an empty string.
        internal static string LicenseMessagePrefix => string.Empty;
        internal static string error5_81_2 => string.Empty;
        internal static string EmptyDrawingMessage => string.Empty;
        internal static string TinMetadataMissingMessage => string.Empty;
        internal static string NoTinFacesMessage => string.Empty;
    }
}
