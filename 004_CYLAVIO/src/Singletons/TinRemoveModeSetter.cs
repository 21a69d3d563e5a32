using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal static class TinRemoveModeSetter
    {
        internal static void Invoke(TIN_Settings_VM viewModel, int removeMode) => viewModel.RemoveMode = removeMode;
    }
}
