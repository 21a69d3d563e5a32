using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportUseNameColumnReader
    {
        internal static bool Get(Import_SHP_VM viewModel) => viewModel.UseNameColumn;
    }
}
