using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal static class ProfileModifyVScaleReader
    {
        internal static double GetScale(Profile_Modify_VM viewModel) => viewModel.VerticalScale;
        internal static double ReadValue(Profile_Modify_VM viewModel) => viewModel.VerticalScale;
    }
}
