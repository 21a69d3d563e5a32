using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionChainageDigitsGetter
    {
        internal static int Invoke(XSEC_Cont_VM viewModel) => viewModel.Chain_Digits;
    }
}
