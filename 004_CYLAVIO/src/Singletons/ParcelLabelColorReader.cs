using CYLAVIO.ViewModels.Cadaster_VMs;
using CYLAVIO.ViewModels;

namespace Singletons
{
    internal static class ParcelLabelColorReader
    {
        internal static Teigha.Colors.Color GetColor(Annotate_Parcels_TB_VM viewModel) => viewModel.TextColor;
    }
}
