// The project's resource strings that SymbolPlacer reads by name: the table behind them is not in
// the project, so, like StringTable, each is empty.
namespace CYLAVIO.Utility
{
    internal static class Res
    {
        internal static string _auswclassLag_1_Punkts => string.Empty;
        internal static string _cdr_blockname_nicht_gefundenE0076A7 => string.Empty;
    }
}
