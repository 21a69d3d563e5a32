using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SingletonHolder0489
    {
        internal static void EndPage(PlotEngine engine, object pageInfo) => engine.EndPage(pageInfo);
    }
}
