using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinColorRampIndexReader
    {
        internal static int Call(TIN_Settings_VM settings) => settings.RampIndex;
        internal static int GetRampIndex(TIN_Settings_VM settings) => settings.RampIndex;
    }
}
