using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotInfoOverrideSetter
    {
        internal static void SetOverrideSettings(PlotInfo info, PlotSettings settings) => info.OverrideSettings = settings;
    }
}
