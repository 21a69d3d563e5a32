using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportLabelHeightReader
    {
        internal static double Get(Import_SHP_VM viewModel) => viewModel.LabelTextHeight;
        internal static double GetTextHeight(Import_SHP_VM viewModel) => viewModel.LabelTextHeight;
    }
}
