using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotUpperProgressRangeSetter
    {
        internal static void SetUpperPlotProgressRange(PlotProgressDialog dialog, int value) => dialog.UpperPlotProgressRange = value;
    }
}
