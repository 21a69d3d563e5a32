using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapePolygonHatchFlagSetter
    {
        internal static void Set(shpPolygon polygon, bool value) => polygon.toBeHatched = value;
    }
}
