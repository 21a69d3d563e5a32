using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class YonderHolder
    {
        internal static bool Refresh(TinManager_VM viewModel) => viewModel.RefreshTinLines();
        internal static void Run(TinManager_VM viewModel) => viewModel.RefreshTinLines();
    }
}
