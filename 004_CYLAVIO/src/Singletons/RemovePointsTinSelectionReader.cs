using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class RemovePointsTinSelectionReader
    {
        internal static TinDataset GetSelection(RemovePointsTin_VM viewModel) => viewModel.SelectedTin;
    }
}
