using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinManagerLinesRefresher
    {
        // the manager's view model exists once the manager has been opened
        internal static bool Refresh(TinManager_VM viewModel) { viewModel?.RefreshTinLines(); return viewModel != null; }
        internal static void Run(TinManager_VM viewModel) => viewModel?.RefreshTinLines();
    }
}
