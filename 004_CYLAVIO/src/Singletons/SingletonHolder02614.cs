using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SingletonHolder02614
    {
        internal static PlotInfoValidator Create() => new PlotInfoValidator();
    }
}
