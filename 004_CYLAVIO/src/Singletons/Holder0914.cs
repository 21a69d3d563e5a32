using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal static class Holder0914
    {
        internal static void Invoke(TIN_Settings_VM viewModel, int removeMode) => viewModel.RemoveMode = removeMode;
    }
}
