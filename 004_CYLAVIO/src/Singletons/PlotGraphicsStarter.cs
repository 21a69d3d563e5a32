using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotGraphicsStarter
    {
        internal static void BeginGenerateGraphics(PlotEngine engine, object parameters) => engine.BeginGenerateGraphics(parameters);
    }
}
