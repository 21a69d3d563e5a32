using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotProgressMessageSetter
    {
        internal static void SetPlotMsgString(PlotProgressDialog dialog, PlotMessageIndex index, string message) => dialog.set_PlotMsgString(index, message);
    }
}
