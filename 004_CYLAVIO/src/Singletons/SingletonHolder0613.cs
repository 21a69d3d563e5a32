using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SingletonHolder0613
    {
        // BuildProfile's plotHrz, the horizontal scale (CrossSectionBuilder.PointSections)
        internal static double Invoke(XSEC_From_Points_VM viewModel) => viewModel.HorizontalScale;
    }
}
