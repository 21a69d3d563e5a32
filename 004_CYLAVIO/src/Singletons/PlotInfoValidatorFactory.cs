using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotInfoValidatorFactory
    {
        internal static PlotInfoValidator Create() => new PlotInfoValidator();
    }
}
