using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotEnginePlotStarter
    {
        internal static void BeginPlot(PlotEngine engine, PlotProgressDialog dialog, object parameters) => engine.BeginPlot(dialog, parameters);
    }
}
