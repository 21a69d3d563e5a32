using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinSettingsVmNameReader
    {
        internal static string Call(TIN_Settings_VM settings) => settings.Name;
        internal static string GetLayerName(TIN_Settings_VM settings) => settings.Name;
        internal static string Invoke(TIN_Settings_VM settings) => settings.Name;
    }
}
