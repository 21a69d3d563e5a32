using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class InstanceHolder0105
    {
        internal static void Set(shpPolygon polygon, string layer) => polygon.labelLayer = layer;
    }
}
