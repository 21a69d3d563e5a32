using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder093
    {
        internal static void SetLowerPlotProgressRange(PlotProgressDialog dialog, int value) => dialog.LowerPlotProgressRange = value;
    }
}
