using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotWindowAreaSetter
    {
        internal static void SetPlotWindowArea(PlotSettingsValidator validator, PlotSettings settings, Extents2d area) => validator.SetPlotWindowArea(settings, area);
    }
}
