using CYLAVIO.Enums;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionPlotDirectionGetter
    {
        internal static PlotDirection Invoke(XSEC_Cont_VM viewModel) => viewModel.Plot_Direction;
    }
}
