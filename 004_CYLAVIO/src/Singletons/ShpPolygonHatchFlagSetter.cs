using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonHatchFlagSetter
    {
        // the polygon is hatched unless the hatch option is the "none" entry
        internal static void Set(shpPolygon polygon, bool hatched) => polygon.toBeHatched = hatched;
    }
}
