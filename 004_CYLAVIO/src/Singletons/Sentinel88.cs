using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class Sentinel88
    {
        internal static string GetHandle(Annotate_Parcels_TB_VM viewModel) => viewModel.Handle;
    }
}
