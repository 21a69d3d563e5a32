using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionProfileTitleReader
    {
        internal static string Invoke(XSEC_From_Points_VM viewModel) => viewModel.Profile_Title;
    }
}
