using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotPageEnder
    {
        internal static void EndPage(PlotEngine engine, object pageInfo) => engine.EndPage(pageInfo);
    }
}
