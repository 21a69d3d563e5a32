using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class DialToken
    {
        internal static void SetPlotMsgString(PlotProgressDialog dialog, PlotMessageIndex index, string message) => dialog.set_PlotMsgString(index, message);
    }
}
