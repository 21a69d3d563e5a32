using CYLAVIO.ViewModels.Export_VMs;

namespace Singletons
{
    internal static class WindowModeReader
    {
        internal static bool UsesWindow(Export_Geotiff_VM viewModel) => viewModel._Use_Window;
    }
}
