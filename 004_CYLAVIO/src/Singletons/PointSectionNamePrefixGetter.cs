using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionNamePrefixGetter
    {
        internal static string Invoke(XSEC_From_Points_VM viewModel) => viewModel.Name_Prefix;
    }
}
