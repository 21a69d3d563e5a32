using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder11813
    {
        internal static ObjectId GetFrameId(LegendVM legend) => legend.FrameId;
    }
}
