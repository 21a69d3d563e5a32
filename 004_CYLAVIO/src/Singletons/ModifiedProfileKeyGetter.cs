using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ModifiedProfileKeyGetter
    {
        // the profile's name, the value stored in the xdata of its sections (as alignments are found by AlignmentName)
        internal static string GetProfileId(Profile_Modify_VM viewModel) => viewModel.Name;
    }
}
