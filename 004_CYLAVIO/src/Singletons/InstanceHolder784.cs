using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class InstanceHolder784
    {
        internal static int GetLotNumber(Annotate_Parcels_TB_VM viewModel) => viewModel.LotNumber;
    }
}
