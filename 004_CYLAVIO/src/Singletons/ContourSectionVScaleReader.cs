using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionVScaleReader
    {
        internal static double Invoke(XSEC_Cont_VM viewModel) => viewModel.Ver_Scale;
    }
}
