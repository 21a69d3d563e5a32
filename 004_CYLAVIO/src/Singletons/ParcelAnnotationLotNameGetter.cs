using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelAnnotationLotNameGetter
    {
        internal static string GetLotName(Annotate_Parcels_TB_VM viewModel) => viewModel.LotName;
    }
}
