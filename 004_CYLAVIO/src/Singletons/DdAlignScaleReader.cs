using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class DdAlignScaleReader
    {
        internal static double GetScale(DdAlignVM viewModel) => viewModel.Scale;
    }
}
