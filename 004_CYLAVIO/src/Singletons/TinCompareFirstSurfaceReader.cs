using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TinCompareFirstSurfaceReader
    {
        internal static TinDataset GetFirstSurface(CompareTIN_VM viewModel) => viewModel.FirstSurface;
    }
}
