using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelSuffixReader
    {
        internal static string GetSuffix(Annotate_Parcels_TB_VM viewModel) => viewModel.Suffix;
    }
}
