using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class SymbolLegendTitleReader
    {
        internal static string GetTitle(LegendVM legend) => legend.Title;
    }
}
