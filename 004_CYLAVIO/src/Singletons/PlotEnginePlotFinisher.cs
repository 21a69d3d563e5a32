using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotEnginePlotFinisher
    {
        internal static void EndPlot(PlotEngine engine, object parameters) => engine.EndPlot(parameters);
    }
}
