using CYLAVIO.ViewModels.Cartography_VMs;
namespace Singletons
{
    internal static class DdAlignHeightGetter
    {
        internal static double GetHeight(DdAlignVM viewModel) => viewModel.Height;
    }
}
