using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class VmDrawLabelsReader
    {
        internal static bool Read(Profile_Modify_VM viewModel) => viewModel.DrawLabels;
    }
}
