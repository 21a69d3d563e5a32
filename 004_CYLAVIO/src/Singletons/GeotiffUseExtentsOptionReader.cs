using CYLAVIO.ViewModels.Export_VMs;

namespace Singletons
{
    internal static class GeotiffUseExtentsOptionReader
    {
        internal static bool UsesSurfaceExtents(Export_Geotiff_VM viewModel) => viewModel._Use_Extents;
    }
}
