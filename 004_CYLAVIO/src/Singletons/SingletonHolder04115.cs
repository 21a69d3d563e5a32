using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SingletonHolder04115
    {
        internal static bool GetIsCompare(CompareTIN_VM viewModel) => viewModel.IsCompare;
    }
}
