using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionReportPathReader
    {
        internal static string Invoke(XSEC_Cont_VM viewModel) => viewModel.Report_Path;
    }
}
