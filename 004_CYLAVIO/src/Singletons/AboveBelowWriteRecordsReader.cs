using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class AboveBelowWriteRecordsReader
    {
        internal static bool GetWriteRecords(AV_AboveBelow_VM viewModel) => viewModel.WriteRecords;
    }
}
