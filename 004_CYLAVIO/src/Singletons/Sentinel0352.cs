using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel0352
    {
        internal static void SetOverrideSettings(PlotInfo info, PlotSettings settings) => info.OverrideSettings = settings;
    }
}
