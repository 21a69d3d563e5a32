using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder02512
    {
        internal static string GetName(DdAlignVM viewModel) => viewModel.Name;
    }
}
