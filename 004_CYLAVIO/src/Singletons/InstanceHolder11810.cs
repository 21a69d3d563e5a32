using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder11810
    {
        internal static void OnEndSheet(PlotProgressDialog dialog) => dialog.OnEndSheet();
    }
}
