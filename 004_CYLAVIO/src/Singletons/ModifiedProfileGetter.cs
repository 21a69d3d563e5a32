using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ModifiedProfileGetter
    {
        // the profile being modified
        internal static Profile GetProfile(Profile_Modify_VM viewModel) => viewModel.BaseData;
    }
}
