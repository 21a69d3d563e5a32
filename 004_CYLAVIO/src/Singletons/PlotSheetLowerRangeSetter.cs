using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotSheetLowerRangeSetter
    {
        internal static void SetLowerSheetProgressRange(PlotProgressDialog dialog, int value) => dialog.LowerSheetProgressRange = value;
    }
}
