using CYLAVIO.ViewModels.Export_VMs;

namespace Singletons
{
    internal static class InstanceHolder1205
    {
        internal static bool UsesSelectedBoundary(Export_Geotiff_VM viewModel) => viewModel._Use_Boundary;
    }
}
