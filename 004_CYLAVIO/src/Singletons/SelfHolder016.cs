using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SelfHolder016
    {
        internal static void EndPlot(PlotEngine engine, object parameters) => engine.EndPlot(parameters);
    }
}
