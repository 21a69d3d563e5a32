using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotProgressPositionSetter
    {
        internal static void SetPlotProgressPos(PlotProgressDialog dialog, int position) => dialog.PlotProgressPos = position;
    }
}
