using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionVerticalScaleReader
    {
        // BuildProfile's plotVert, the vertical scale (CrossSectionBuilder.PointSections)
        internal static double Invoke(XSEC_From_Points_VM viewModel) => viewModel.Ver_Scale;
    }
}
