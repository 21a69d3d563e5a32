using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonDrawFlagSetter
    {
        internal static void Set(shpPolygon polygon, bool draw) => polygon.drawPolygon = draw;
    }
}
