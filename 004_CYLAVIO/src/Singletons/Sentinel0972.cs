using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel0972
    {
        internal static void OnEndPlot(PlotProgressDialog dialog) => dialog.OnEndPlot();
    }
}
