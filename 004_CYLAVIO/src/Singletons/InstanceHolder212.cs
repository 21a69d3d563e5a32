using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder212
    {
        internal static PlotPageInfo Create() => new PlotPageInfo();
    }
}
