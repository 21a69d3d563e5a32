using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class VmLabelTextReader
    {
        internal static string Read(Profile_Modify_VM viewModel) => viewModel.LabelText;
    }
}
