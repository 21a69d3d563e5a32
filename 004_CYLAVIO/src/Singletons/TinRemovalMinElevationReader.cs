using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinRemovalMinElevationReader
    {
        internal static double Invoke(RemovePointsTin_VM viewModel) => viewModel.MinElevation;
    }
}
