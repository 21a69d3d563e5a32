using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder0882
    {
        internal static double GetLinetypeScale(LegendLineEntry entry) => entry.LinetypeScale;
    }
}
