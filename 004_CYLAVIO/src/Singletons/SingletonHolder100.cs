using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SingletonHolder100
    {
        // the id stored in the xdata of the profile's sections
        internal static string GetProfileId(Profile_Modify_VM viewModel) => viewModel.ProfileId;
    }
}
