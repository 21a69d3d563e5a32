using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionChainageDigitsGetter
    {
        internal static int Invoke(XSEC_From_Points_VM viewModel) => viewModel.Chain_Digits;
    }
}
