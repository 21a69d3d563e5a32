using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportNameColumnReader
    {
        internal static string Get(Import_SHP_VM viewModel) => viewModel.NameColumn;
    }
}
