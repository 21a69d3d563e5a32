using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class PolygonLayerSetter
    {
        internal static void Set(shpPolygon polygon, string layer) => polygon.featureLayer = layer;
    }
}
