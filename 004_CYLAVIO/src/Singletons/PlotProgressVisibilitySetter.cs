using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotProgressVisibilitySetter
    {
        internal static void SetIsVisible(PlotProgressDialog dialog, bool visible) => dialog.IsVisible = visible;
    }
}
