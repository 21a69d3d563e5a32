using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class LegendFlagReader
    {
        internal static bool ReadFlag(LegendVM legend) => legend.PickCorners;
    }
}
