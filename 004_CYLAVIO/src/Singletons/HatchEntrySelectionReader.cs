using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class HatchEntrySelectionReader
    {
        internal static bool IsSelected(HatchEntry entry) => entry.IsSelected;
    }
}
