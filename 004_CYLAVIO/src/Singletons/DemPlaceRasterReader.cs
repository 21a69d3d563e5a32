using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class DemPlaceRasterReader
    {
        internal static bool Call(ImportDEM_VM viewModel) => viewModel.PlaceRaster;
    }
}
