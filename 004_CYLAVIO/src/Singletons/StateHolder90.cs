using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class StateHolder90
    {
        internal static bool Call(ImportDEM_VM viewModel) => viewModel.PlaceRaster;
    }
}
