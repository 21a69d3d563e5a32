using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder0799
    {
        internal static string GetTitle(LegendVM legend) => legend.Title;
    }
}
