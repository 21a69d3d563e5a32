using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class DemSurfaceExtentsReader
    {
        internal static Extents3d Call(ImportDEM_VM viewModel) => viewModel.SurfaceExtents;
    }
}
