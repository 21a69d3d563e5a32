using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0494
    {
        internal static void SetIsVisible(PlotProgressDialog dialog, bool visible) => dialog.IsVisible = visible;
    }
}
