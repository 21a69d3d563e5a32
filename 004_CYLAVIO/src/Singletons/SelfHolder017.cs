using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class SelfHolder017
    {
        internal static void SetUpperSheetProgressRange(PlotProgressDialog dialog, int range) => dialog.UpperSheetProgressRange = range;
    }
}
