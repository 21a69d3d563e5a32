using CYLAVIO.Models;
using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class HarborLedger
    {
        internal static UnitLANNODEX Invoke(Import_SHP_VM viewModel) => viewModel.TargetUnit;
    }
}
