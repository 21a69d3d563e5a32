using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionReportPathReader
    {
        internal static string Invoke(XSEC_From_Points_VM viewModel) => viewModel.Report_Path;
    }
}
