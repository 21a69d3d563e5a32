using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotEndNotifier
    {
        internal static void OnEndPlot(PlotProgressDialog dialog) => dialog.OnEndPlot();
    }
}
