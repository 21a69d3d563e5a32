using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelIncrementReader
    {
        internal static int GetIncrement(Annotate_Parcels_TB_VM viewModel) => viewModel.Increment;
    }
}
