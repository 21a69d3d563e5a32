using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotInfoValidationRunner
    {
        internal static void Validate(PlotInfoValidator validator, PlotInfo plotInfo) => validator.Validate(plotInfo);
    }
}
