using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolygonStyleSetter
    {
        // the style named by the placemark's style reference
        internal static void SetValue(kmlPolygon polygon, string styleName) => polygon.styleName = styleName;
    }
}
