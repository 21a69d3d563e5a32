using CYLAVIO.ViewModels.Cartography_VMs;
using Teigha.Colors;

namespace Singletons
{
    internal static class DdAlignColorGetter
    {
        internal static Color GetColor(DdAlignVM viewModel) => viewModel.Color;
    }
}
