using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class HatchEntrySelectionReader
    {
        internal static bool IsEnabled(HatchEntry entry) => entry.IsSelected;
    }
}
