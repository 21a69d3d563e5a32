using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotEnginePageStarter
    {
        internal static void BeginPage(PlotEngine engine, PlotPageInfo pageInfo, PlotInfo plotInfo, bool lastPage, object parameters) => engine.BeginPage(pageInfo, plotInfo, lastPage, parameters);
    }
}
