using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotBeginNotifier
    {
        internal static void OnBeginPlot(PlotProgressDialog dialog) => dialog.OnBeginPlot();
    }
}
