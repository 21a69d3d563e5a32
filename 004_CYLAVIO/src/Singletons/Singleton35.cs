using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class Singleton35
    {
        internal static ProcessPlotState GetProcessPlotState() => PlotFactory.ProcessPlotState;
    }
}
