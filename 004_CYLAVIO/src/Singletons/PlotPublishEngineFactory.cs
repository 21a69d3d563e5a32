using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotPublishEngineFactory
    {
        internal static PlotEngine CreatePublishEngine() => PlotFactory.CreatePublishEngine();
    }
}
