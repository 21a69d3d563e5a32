using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinColorRampStyleReader
    {
        internal static bool Call(TIN_Settings_VM settings) => settings.IsColorRampStyle;
        internal static bool IsColorRampStyle(TIN_Settings_VM settings) => settings.IsColorRampStyle;
    }
}
