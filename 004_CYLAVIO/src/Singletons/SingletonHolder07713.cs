using CYLAVIO.ViewModels.Cartography_VMs;
namespace Singletons
{
    internal static class SingletonHolder07713
    {
        internal static double GetHeight(DdAlignVM viewModel) => viewModel.Height;
    }
}
