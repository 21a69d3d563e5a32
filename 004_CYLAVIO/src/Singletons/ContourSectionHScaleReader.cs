using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal static class ContourSectionHScaleReader
    {
        internal static double Invoke(XSEC_Cont_VM viewModel) => viewModel.HorizontalScale;
    }
}
