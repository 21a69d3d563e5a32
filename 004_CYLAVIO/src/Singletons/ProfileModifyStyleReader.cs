using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileModifyStyleReader
    {
        internal static ProfileStyle GetStyle(Profile_Modify_VM viewModel) => viewModel.ProfileStyle;
        internal static ProfileStyle ReadValue(Profile_Modify_VM viewModel) => viewModel.ProfileStyle;
    }
}
