using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapePolygonLabelHeightSetter
    {
        internal static void Set(shpPolygon polygon, double textHeight) => polygon.labelTextHeight = textHeight;
    }
}
