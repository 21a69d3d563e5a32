using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolygonParser
    {
        internal static kmlPolygon ParsePolygon(string coordinates) => new kmlPolygon(coordinates);
    }
}
