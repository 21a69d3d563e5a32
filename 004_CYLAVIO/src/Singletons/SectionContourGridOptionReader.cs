using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SectionContourGridOptionReader
    {
        internal static bool Invoke(XSEC_Cont_VM viewModel) => viewModel.DrawGrid;
    }
}
