using CYLAVIO.ViewModels.Cartography_VMs;
namespace Singletons
{
    internal static class SingletonHolder303
    {
        internal static string GetLabel(DdAlignVM viewModel) => viewModel.Label;
    }
}
