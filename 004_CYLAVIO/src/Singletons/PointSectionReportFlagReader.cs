using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionReportFlagReader
    {
        internal static bool Invoke(XSEC_From_Points_VM viewModel) => viewModel.Write_Report;
    }
}
