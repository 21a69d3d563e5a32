using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel135
    {
        internal static bool IsEnabled(BlockEntry entry) => entry.IsSelected;
    }
}
