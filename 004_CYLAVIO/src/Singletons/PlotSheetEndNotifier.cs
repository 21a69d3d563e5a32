using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotSheetEndNotifier
    {
        internal static void OnEndSheet(PlotProgressDialog dialog) => dialog.OnEndSheet();
    }
}
