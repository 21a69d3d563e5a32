using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class AboveBelowDrawSectionReader
    {
        internal static bool GetDrawSection(AV_AboveBelow_VM viewModel) => viewModel.DrawSection;
    }
}
