using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class StaticHolder0793
    {
        internal static double GetTableWidth(CompareTIN_VM viewModel) => viewModel.TableWidth;
    }
}
