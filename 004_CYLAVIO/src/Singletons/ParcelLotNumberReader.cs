using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelLotNumberReader
    {
        internal static int GetLotNumber(Annotate_Parcels_TB_VM viewModel) => viewModel.LotNumber;
    }
}
