namespace Singletons
{
    /// <summary>
    /// The messages of the profile commands. Their message table is not in the project: like
    /// StringTable, each reads as an empty string.
    /// </summary>
    internal static class MsgResource
    {
        internal static string M_BRIVOBEX_zero => string.Empty;
        internal static string M_topo_Profvals_Null => string.Empty;
        internal static string M_topo_SelStylePoly => string.Empty;
        internal static string M_topo_StylePoly_Cancel => string.Empty;
        internal static string M_topo_StylePoly_Err => string.Empty;
        internal static string M_topo_StylePoly_NoProfStyle => string.Empty;
    }
}
