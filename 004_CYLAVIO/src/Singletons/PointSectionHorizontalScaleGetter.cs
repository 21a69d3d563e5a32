using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionHorizontalScaleGetter
    {
        // BuildProfile's plotHrz, the horizontal scale (CrossSectionBuilder.PointSections)
        internal static double Invoke(XSEC_From_Points_VM viewModel) => viewModel.HorizontalScale;
    }
}
