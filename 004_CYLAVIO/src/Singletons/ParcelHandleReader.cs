using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class ParcelHandleReader
    {
        internal static string GetHandle(Annotate_Parcels_TB_VM viewModel) => viewModel.Handle;
    }
}
