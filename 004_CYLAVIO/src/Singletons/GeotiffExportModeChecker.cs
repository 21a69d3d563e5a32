using CYLAVIO.ViewModels.Export_VMs;
namespace Singletons
{
    internal static class GeotiffExportModeChecker
    {
        internal static bool ExportsGeotiff(Export_Geotiff_VM viewModel) => viewModel.IsGeoTiff;
    }
}
