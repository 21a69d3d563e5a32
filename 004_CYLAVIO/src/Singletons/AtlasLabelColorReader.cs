using CYLAVIO.ViewModels.Cartography_VMs;
namespace Singletons
{
    internal static class AtlasLabelColorReader
    {
        internal static System.Drawing.Color GetLabelsColor(DdAtlasVM viewModel) => viewModel.labelColorValue;
    }
}
