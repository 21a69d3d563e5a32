using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinPointRemovalSideReader
    {
        internal static bool GetRemoveOutside(RemovePointsTin_VM viewModel) => viewModel.RemoveOutside;
    }
}
