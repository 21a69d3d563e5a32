using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class MarkerType042
    {
        internal static void Validate(PlotInfoValidator validator, PlotInfo plotInfo) => validator.Validate(plotInfo);
    }
}
