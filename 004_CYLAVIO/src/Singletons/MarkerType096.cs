using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class MarkerType096
    {
        internal static void OnBeginPlot(PlotProgressDialog dialog) => dialog.OnBeginPlot();
    }
}
