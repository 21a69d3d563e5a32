using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolygonColorReader
    {
        internal static string GetValue(kmlPolygon polygon) => polygon.color;
    }
}
