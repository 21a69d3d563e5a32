using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class InstanceHolder1156
    {
        internal static string GetValue(kmlPolygon polygon) => polygon.color;
    }
}
