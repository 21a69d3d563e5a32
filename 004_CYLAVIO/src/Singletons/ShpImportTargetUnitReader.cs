using CYLAVIO.Models;
using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportTargetUnitReader
    {
        internal static UnitLANNODEX Invoke(Import_SHP_VM viewModel) => viewModel.TargetUnit;
    }
}
