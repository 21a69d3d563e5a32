namespace Singletons
{
    /// <summary>
    /// The messages of the cross-section import and export commands. Their string table is not in
    /// the project: like StringTable, each reads as an empty string.
    /// </summary>
    internal static class Strings
    {
        internal static string CAD_Or_SurProduct => string.Empty;
        internal static string ECX_noALIGNMENTSINDWG => string.Empty;
        internal static string ECX_noFILENSELECTED => string.Empty;
        internal static string GENERAL_EXPLODEBLOCKS => string.Empty;
        internal static string LP3D_PICKLEVELPTON => string.Empty;
        internal static string LP3D_SELECTPOINT => string.Empty;
        internal static string LP3D_SELECTPOINT_REJECT => string.Empty;
    }
}
