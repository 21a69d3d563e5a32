using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder352
    {
        internal static void SetLowerSheetProgressRange(PlotProgressDialog dialog, int value) => dialog.LowerSheetProgressRange = value;
    }
}
