using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelLabelPrefixReader
    {
        internal static string GetPrefix(Annotate_Parcels_TB_VM viewModel) => viewModel.Prefix;
    }
}
