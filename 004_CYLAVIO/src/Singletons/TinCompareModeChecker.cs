using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinCompareModeChecker
    {
        internal static bool GetIsCompare(CompareTIN_VM viewModel) => viewModel.IsCompare;
    }
}
