using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class StateHolder10
    {
        internal static double Invoke(XSEC_From_Points_VM viewModel) => viewModel.HorizontalScale;
    }
}
