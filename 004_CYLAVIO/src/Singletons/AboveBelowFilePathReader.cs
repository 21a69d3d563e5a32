using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class AboveBelowFilePathReader
    {
        internal static string GetFilePath(AV_AboveBelow_VM viewModel) => viewModel.FilePath;
    }
}
