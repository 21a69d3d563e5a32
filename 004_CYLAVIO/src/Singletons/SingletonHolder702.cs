using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SingletonHolder702
    {
        internal static string GetName(lineEntry entry) => entry.LayerName;
    }
}
