using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StateHolder39
    {
        internal static void SetPlotType(PlotSettingsValidator validator, PlotSettings settings, PlotType type) => validator.SetPlotType(settings, type);
    }
}
