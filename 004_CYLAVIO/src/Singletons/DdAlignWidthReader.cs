using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class DdAlignWidthReader
    {
        internal static double GetWidth(DdAlignVM viewModel) => viewModel.Width;
    }
}
