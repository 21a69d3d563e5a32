using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinRemovePointsOptionSetter
    {
        internal static void Invoke(TIN_Settings_VM viewModel, bool removePoints) => viewModel.RemovePoints = removePoints;
    }
}
