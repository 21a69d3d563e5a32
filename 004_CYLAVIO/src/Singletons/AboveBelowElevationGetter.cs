using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class AboveBelowElevationGetter
    {
        internal static double Get(AV_AboveBelow_VM viewModel) => viewModel.Elevation;
    }
}
