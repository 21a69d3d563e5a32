using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Singleton17
    {
        internal static void Set(shpPolygon polygon, double textHeight) => polygon.labelTextHeight = textHeight;
    }
}
