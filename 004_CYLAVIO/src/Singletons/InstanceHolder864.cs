using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder864
    {
        internal static void SetStdScaleType(PlotSettingsValidator validator, PlotSettings settings, StdScaleType scaleType) => validator.SetStdScaleType(settings, scaleType);
    }
}
