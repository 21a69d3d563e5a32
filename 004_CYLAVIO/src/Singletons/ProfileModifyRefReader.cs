using CYLAVIO.ViewModels.Topography_VMs;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ProfileModifyRefReader
    {
        internal static ObjectId ReadValue(Profile_Modify_VM viewModel) => viewModel.ProfileRef;
    }
}
