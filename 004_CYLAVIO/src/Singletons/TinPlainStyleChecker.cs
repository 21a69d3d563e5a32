using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinPlainStyleChecker
    {
        internal static bool Call(TIN_Settings_VM settings) => settings.IsPlainStyle;
        internal static bool IsPlainStyle(TIN_Settings_VM settings) => settings.IsPlainStyle;
    }
}
