using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotSettingsLayoutCopier
    {
        internal static void CopyFrom(PlotSettings settings, Layout layout) => settings.CopyFrom(layout);
    }
}
