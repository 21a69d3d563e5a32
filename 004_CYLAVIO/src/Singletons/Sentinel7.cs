using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class Sentinel7
    {
        internal static double GetTextOffset(Import_SHP_VM viewModel) => viewModel.TextOffset;
    }
}
