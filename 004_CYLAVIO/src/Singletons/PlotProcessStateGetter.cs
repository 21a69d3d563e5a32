using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotProcessStateGetter
    {
        internal static ProcessPlotState GetProcessPlotState() => PlotFactory.ProcessPlotState;
    }
}
