using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SingletonHolder0149
    {
        internal static string GetName(HatchEntry entry) => entry.HatchName;
    }
}
