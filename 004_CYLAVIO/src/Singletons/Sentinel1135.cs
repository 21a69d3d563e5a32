using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class Sentinel1135
    {
        internal static bool Get(Import_SHP_VM viewModel) => viewModel.UseFixedLayer;
    }
}
