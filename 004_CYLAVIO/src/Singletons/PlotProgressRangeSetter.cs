using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotProgressRangeSetter
    {
        internal static void SetLowerPlotProgressRange(PlotProgressDialog dialog, int value) => dialog.LowerPlotProgressRange = value;
    }
}
