using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class DdAlignSettingReader
    {
        internal static string GetSetting(DdAlignVM viewModel) => viewModel.Setting;
    }
}
