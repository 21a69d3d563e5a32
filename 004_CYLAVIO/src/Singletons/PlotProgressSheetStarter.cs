using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotProgressSheetStarter
    {
        internal static void OnBeginSheet(PlotProgressDialog dialog) => dialog.OnBeginSheet();
    }
}
