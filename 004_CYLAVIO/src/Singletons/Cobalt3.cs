using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Cobalt3
    {
        internal static string Get(shpPolygon polygon) => polygon.featureLayer;
    }
}
