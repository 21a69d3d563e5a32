using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class CutFillRecordsGetter
    {
        internal static System.Collections.ObjectModel.ObservableCollection<CutFillRecord> GetItems(AV_AboveBelow_VM viewModel) => viewModel.CutFillRecords;
    }
}
