using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SingletonHolder1344
    {
        internal static PlotInfo Create() => new PlotInfo();
    }
}
