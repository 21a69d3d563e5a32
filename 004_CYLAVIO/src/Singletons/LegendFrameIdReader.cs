using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class LegendFrameIdReader
    {
        internal static ObjectId GetFrameId(LegendVM legend) => legend.FrameId;
    }
}
