using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SingletonHolder0972
    {
        internal static void SetSheetProgressPos(PlotProgressDialog dialog, int position) => dialog.SheetProgressPos = position;
    }
}
