using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionSuffixReader
    {
        internal static string Invoke(XSEC_Cont_VM viewModel) => viewModel.Suffix;
    }
}
