using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class StaticHolder0075
    {
        internal static void Set(shpPolygon polygon, string label) => polygon.label = label;
    }
}
