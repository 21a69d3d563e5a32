using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SingletonHolder00418
    {
        internal static void SetPlotProgressPos(PlotProgressDialog dialog, int position) => dialog.PlotProgressPos = position;
    }
}
