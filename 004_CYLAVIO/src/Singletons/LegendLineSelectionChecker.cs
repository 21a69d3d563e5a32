using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LegendLineSelectionChecker
    {
        internal static bool IsEnabled(lineEntry entry) => entry.IsSelected;
    }
}
