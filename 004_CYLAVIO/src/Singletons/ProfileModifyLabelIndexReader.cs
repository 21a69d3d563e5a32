using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ProfileModifyLabelIndexReader
    {
        internal static int GetOption(Profile_Modify_VM viewModel) => viewModel.LabelIndex;
        internal static int ReadValue(Profile_Modify_VM viewModel) => viewModel.LabelIndex;
    }
}
