using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotStdScaleTypeSetter
    {
        internal static void SetStdScaleType(PlotSettingsValidator validator, PlotSettings settings, StdScaleType scaleType) => validator.SetStdScaleType(settings, scaleType);
    }
}
