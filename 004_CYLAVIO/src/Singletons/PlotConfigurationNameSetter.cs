using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotConfigurationNameSetter
    {
        internal static void SetPlotConfigurationName(PlotSettingsValidator validator, PlotSettings settings, string deviceName, string mediaName) => validator.SetPlotConfigurationName(settings, deviceName, mediaName);
    }
}
