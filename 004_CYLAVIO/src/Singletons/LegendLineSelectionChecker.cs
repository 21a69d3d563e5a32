using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LegendLineSelectionChecker
    {
        internal static bool IsSelected(lineEntry entry) => entry.IsSelected;
    }
}
