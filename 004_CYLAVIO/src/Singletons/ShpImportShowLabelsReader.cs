using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportShowLabelsReader
    {
        internal static bool Get(Import_SHP_VM viewModel) => viewModel.ShowLabels;
        internal static bool GetShowLabels(Import_SHP_VM viewModel) => viewModel.ShowLabels;
    }
}
