using CYLAVIO.ViewModels.PG_VMs;
namespace Singletons
{
    internal static class PgmDocumentNameReader
    {
        internal static string GetCurrentValue(PGM_VM viewModel) => viewModel.CurrentDocumentName;
    }
}
