using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotPaperUnitsSetter
    {
        internal static void SetPlotPaperUnits(PlotSettingsValidator validator, PlotSettings settings, PlotPaperUnit units) => validator.SetPlotPaperUnits(settings, units);
    }
}
