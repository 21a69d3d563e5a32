using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotTypeSetter
    {
        internal static void SetPlotType(PlotSettingsValidator validator, PlotSettings settings, PlotType type) => validator.SetPlotType(settings, type);
    }
}
