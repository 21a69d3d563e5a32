using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SentinelThirteen
    {
        internal static bool IsEnabled(HatchEntry entry) => entry.IsSelected;
    }
}
