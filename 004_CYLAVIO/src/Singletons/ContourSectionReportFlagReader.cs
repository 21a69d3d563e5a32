using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionReportFlagReader
    {
        internal static bool Invoke(XSEC_Cont_VM viewModel) => viewModel.Write_Report;
    }
}
