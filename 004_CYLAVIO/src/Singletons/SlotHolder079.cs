using CYLAVIO.ViewModels.PG_VMs;
namespace Singletons
{
    internal static class SlotHolder079
    {
        internal static string GetCurrentValue(PGM_VM viewModel) => viewModel.CurrentDocumentName;
    }
}
