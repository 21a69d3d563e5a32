using CYLAVIO.Models;
using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelAreaUnitReader
    {
        internal static UnitAPU GetAreaUnit(Annotate_Parcels_TB_VM viewModel) => viewModel.AreaUnit;
    }
}
