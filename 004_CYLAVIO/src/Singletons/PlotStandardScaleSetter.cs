using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotStandardScaleSetter
    {
        internal static void SetUseStandardScale(PlotSettingsValidator validator, PlotSettings settings, bool value) => validator.SetUseStandardScale(settings, value);
    }
}
