using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionPlotDirectionReader
    {
        internal static CYLAVIO.Enums.PlotDirection Invoke(XSEC_From_Points_VM viewModel) => viewModel.PlotDirection;
    }
}
