using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class CompareTinFillColorReader
    {
        internal static System.Windows.Media.Color GetFillColor(CompareTIN_VM viewModel) => viewModel.FillColor;
    }
}
