using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelNumericOptionReader
    {
        internal static bool GetNumericValue(Annotate_Parcels_TB_VM viewModel) => viewModel.NumericValue;
    }
}
