using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;
using Teigha.Colors;

namespace Singletons
{
    internal static class AtlasLabelColorGetter
    {
        // the colour the preview (PlotSheetNumbers) draws the sheets and their numbers with
        internal static Color GetColor(DdAtlasVM viewModel) => viewModel.labelColor;
    }
}
