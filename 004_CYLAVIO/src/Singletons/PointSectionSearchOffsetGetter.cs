using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionSearchOffsetGetter
    {
        // the offset of the search band around each section line
        internal static double Invoke(XSEC_From_Points_VM viewModel) => viewModel.Offset;
    }
}
