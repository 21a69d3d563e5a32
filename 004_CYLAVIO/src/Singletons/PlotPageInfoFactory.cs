using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotPageInfoFactory
    {
        internal static PlotPageInfo Create() => new PlotPageInfo();
    }
}
