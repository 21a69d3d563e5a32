using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotProgressDialogFactory
    {
        internal static PlotProgressDialog Create(bool isPreview, int sheetCount, bool showCancelSheetButton) => new PlotProgressDialog(isPreview, sheetCount, showCancelSheetButton);
    }
}
