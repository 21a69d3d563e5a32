using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class BlockEntrySelectionChecker
    {
        internal static bool IsEnabled(BlockEntry entry) => entry.IsSelected;
    }
}
