using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class Opal3
    {
        internal static void EndGenerateGraphics(PlotEngine engine, object parameters) => engine.EndGenerateGraphics(parameters);
    }
}
