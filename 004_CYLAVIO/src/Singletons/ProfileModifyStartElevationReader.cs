using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal static class ProfileModifyStartElevationReader
    {
        internal static double ReadValue(Profile_Modify_VM viewModel) => viewModel.StartElevation;
    }
}
