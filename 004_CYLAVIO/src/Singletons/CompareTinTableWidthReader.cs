using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class CompareTinTableWidthReader
    {
        internal static double GetTableWidth(CompareTIN_VM viewModel) => viewModel.TableWidth;
    }
}
