using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportTextOffsetReader
    {
        internal static double GetTextOffset(Import_SHP_VM viewModel) => viewModel.TextOffset;
    }
}
