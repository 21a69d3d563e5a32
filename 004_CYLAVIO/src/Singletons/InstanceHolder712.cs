using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class InstanceHolder712
    {
        internal static void SetValue(kmlPolygon polygon, string value) => polygon.styleName = value;
    }
}
