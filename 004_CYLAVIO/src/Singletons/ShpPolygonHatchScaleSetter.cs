using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonHatchScaleSetter
    {
        internal static void Set(shpPolygon polygon, double hatchScale) => polygon.hatcScale = hatchScale;
    }
}
