using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class Sentinel0883
    {
        internal static double GetScale(DdAlignVM viewModel) => viewModel.Scale;
    }
}
