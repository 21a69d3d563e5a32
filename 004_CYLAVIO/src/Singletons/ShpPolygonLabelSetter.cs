using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonLabelSetter
    {
        internal static void Set(shpPolygon polygon, string label) => polygon.label = label;
    }
}
