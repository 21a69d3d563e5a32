using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotEngineGraphicsFinisher
    {
        internal static void EndGenerateGraphics(PlotEngine engine, object parameters) => engine.EndGenerateGraphics(parameters);
    }
}
