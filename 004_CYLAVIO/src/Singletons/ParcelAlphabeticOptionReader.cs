using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelAlphabeticOptionReader
    {
        internal static bool IsAlphabetic(Annotate_Parcels_TB_VM viewModel) => viewModel.IsAlphabetic;
    }
}
