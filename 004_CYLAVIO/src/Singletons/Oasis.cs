using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Oasis
    {
        internal static void Set(shpPolygon polygon, bool draw) => polygon.drawPolygon = draw;
    }
}
