using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelLotNumberSetter
    {
        internal static void SetLotNumber(Annotate_Parcels_TB_VM viewModel, int lotNumber) => viewModel.LotNumber = lotNumber;
    }
}
