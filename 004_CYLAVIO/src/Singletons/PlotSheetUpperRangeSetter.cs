using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class PlotSheetUpperRangeSetter
    {
        internal static void SetUpperSheetProgressRange(PlotProgressDialog dialog, int range) => dialog.UpperSheetProgressRange = range;
    }
}
