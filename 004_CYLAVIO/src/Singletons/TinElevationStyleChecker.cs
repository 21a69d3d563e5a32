using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal static class TinElevationStyleChecker
    {
        internal static bool Call(TIN_Settings_VM viewModel) => viewModel.ElevationStyle;
        internal static bool IsElevationStyle(TIN_Settings_VM viewModel) => viewModel.ElevationStyle;
    }
}
