using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SingletonHolder1205
    {
        internal static void BeginGenerateGraphics(PlotEngine engine, object parameters) => engine.BeginGenerateGraphics(parameters);
    }
}
