using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotCentering
    {
        internal static void SetPlotCentered(PlotSettingsValidator validator, PlotSettings settings, bool centered) => validator.SetPlotCentered(settings, centered);
    }
}
