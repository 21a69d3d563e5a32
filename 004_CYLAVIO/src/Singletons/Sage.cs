using LanlaZa.PlottingServices;

namespace Singletons
{
    internal static class Sage
    {
        internal static void OnBeginSheet(PlotProgressDialog dialog) => dialog.OnBeginSheet();
    }
}
