using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinSettingsNameReader
    {
        internal static string Call(TIN_Settings_VM settings) => settings.Name;
        internal static string GetName(TIN_Settings_VM settings) => settings.Name;
    }
}
