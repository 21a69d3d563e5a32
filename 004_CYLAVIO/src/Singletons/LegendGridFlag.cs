using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class LegendGridFlag
    {
        internal static bool IsGridShown(LegendVM legend) => legend.ShowGrid;
    }
}
