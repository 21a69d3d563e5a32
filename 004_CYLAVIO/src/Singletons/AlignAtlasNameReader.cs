using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class AlignAtlasNameReader
    {
        internal static string GetName(DdAlignVM viewModel) => viewModel.Name;
    }
}
