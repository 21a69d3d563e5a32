using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionDrawGridReader
    {
        internal static bool Invoke(XSEC_From_Points_VM viewModel) => viewModel.Draw_Grid;
    }
}
