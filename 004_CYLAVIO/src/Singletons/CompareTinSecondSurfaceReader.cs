using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class CompareTinSecondSurfaceReader
    {
        internal static TinDataset GetSecondSurface(CompareTIN_VM viewModel) => viewModel.SecondSurface;
    }
}
