using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder1249
    {
        internal static PlotEngine CreatePublishEngine() => PlotFactory.CreatePublishEngine();
    }
}
