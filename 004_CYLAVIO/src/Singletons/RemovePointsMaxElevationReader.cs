using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class RemovePointsMaxElevationReader
    {
        internal static double Invoke(RemovePointsTin_VM viewModel) => viewModel.MaxElevation;
    }
}
