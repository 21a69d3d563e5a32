using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SingletonHolder11217
    {
        internal static bool IsEnabled(lineEntry entry) => entry.IsSelected;
    }
}
