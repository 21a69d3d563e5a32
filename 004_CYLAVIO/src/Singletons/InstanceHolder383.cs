using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class InstanceHolder383
    {
        internal static bool Get(Import_SHP_VM viewModel) => viewModel.LayerFromColumn;
    }
}
