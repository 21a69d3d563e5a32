using CYLAVIO.ViewModels.Export_VMs;

namespace Singletons
{
    internal static class GeotiffCellSizeReader
    {
        internal static double GetCellSize(Export_Geotiff_VM viewModel) => viewModel._Cell_Size;
    }
}
