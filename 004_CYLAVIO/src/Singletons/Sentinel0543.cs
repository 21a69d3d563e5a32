using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class Sentinel0543
    {
        internal static string GetSuffix(Annotate_Parcels_TB_VM viewModel) => viewModel.Suffix;
    }
}
