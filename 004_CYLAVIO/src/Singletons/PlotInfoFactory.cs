using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotInfoFactory
    {
        internal static PlotInfo Create() => new PlotInfo();
    }
}
