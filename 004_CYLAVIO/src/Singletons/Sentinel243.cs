using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class Sentinel243
    {
        internal static bool GetRemoveOutside(RemovePointsTin_VM viewModel) => viewModel.RemoveOutside;
    }
}
