using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolygonStyleNameSetter
    {
        internal static void SetValue(kmlPolygon polygon, string value) => polygon.styleName = value;
    }
}
