using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class Pine
    {
        internal static string GetSetting(DdAlignVM viewModel) => viewModel.Setting;
    }
}
