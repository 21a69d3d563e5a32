using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class InstanceHolder1118
    {
        internal static void Invoke(TIN_Settings_VM viewModel, bool removePoints) => viewModel.RemovePoints = removePoints;
    }
}
