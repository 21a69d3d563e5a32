using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class InstanceHolder1004
    {
        internal static string Get(Import_SHP_VM viewModel) => viewModel.LabelLayer;
    }
}
