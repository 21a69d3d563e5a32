using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonFeatureLayerReader
    {
        internal static string Get(shpPolygon polygon) => polygon.featureLayer;
    }
}
