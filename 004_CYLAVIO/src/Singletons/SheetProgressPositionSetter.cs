using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SheetProgressPositionSetter
    {
        internal static void SetSheetProgressPos(PlotProgressDialog dialog, int position) => dialog.SheetProgressPos = position;
    }
}
