using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class StaticHolder1085
    {
        internal static string Get(Import_SHP_VM viewModel) => viewModel.LabelColumn;
    }
}
