using CYLAVIO.ViewModels.Export_VMs;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;

namespace Singletons
{
    internal static class GeotiffSurfaceNameGetter
    {
        internal static string GetSurfaceName(Export_Geotiff_VM viewModel) => viewModel.SurfaceName;
    }
}
