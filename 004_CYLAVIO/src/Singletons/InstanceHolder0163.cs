using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class InstanceHolder0163
    {
        internal static string Invoke(XSEC_Cont_VM viewModel) => viewModel.Report_Path;
    }
}
