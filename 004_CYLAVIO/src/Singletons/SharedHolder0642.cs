using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SharedHolder0642
    {
        internal static double Get(AV_AboveBelow_VM viewModel) => viewModel.Elevation;
    }
}
