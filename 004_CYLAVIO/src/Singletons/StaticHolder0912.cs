using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class StaticHolder0912
    {
        internal static double Invoke(RemovePointsTin_VM viewModel) => viewModel.MaxElevation;
    }
}
