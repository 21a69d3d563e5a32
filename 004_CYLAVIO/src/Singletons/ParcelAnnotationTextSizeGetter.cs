using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelAnnotationTextSizeGetter
    {
        internal static double GetTextSize(Annotate_Parcels_TB_VM viewModel) => viewModel.TextSize;
    }
}
