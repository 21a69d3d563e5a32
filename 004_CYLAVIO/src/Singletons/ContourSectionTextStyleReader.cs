using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionTextStyleReader
    {
        internal static string Invoke(XSEC_Cont_VM viewModel) => viewModel.TextStyle;
    }
}
