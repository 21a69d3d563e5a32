using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class XsecPointsNameSuffixReader
    {
        internal static string Invoke(XSEC_From_Points_VM viewModel) => viewModel.Name_Suffix;
    }
}
