using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonToBeHatchedSetter
    {
        internal static void Set(shpPolygon polygon, bool toBeHatched) => polygon.toBeHatched = toBeHatched;
    }
}
