using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SingletonHolder0273
    {
        internal static string GetLayer(HatchEntry entry) => entry.LayerName;
    }
}
