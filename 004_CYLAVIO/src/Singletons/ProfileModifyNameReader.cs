using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ProfileModifyNameReader
    {
        // the profile name typed in the dialog
        internal static string ReadValue(Profile_Modify_VM viewModel) => viewModel.Name;
    }
}
