using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder0882
    {
        internal static double GetLinetypeScale(lineEntry entry) => entry.lineTypeScale;
    }
}
