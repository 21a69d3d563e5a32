using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class Sentinel014
    {
        internal static bool GetNumericValue(Annotate_Parcels_TB_VM viewModel) => viewModel.NumericValue;
    }
}
