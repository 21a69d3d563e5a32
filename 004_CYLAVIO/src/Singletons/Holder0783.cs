using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Holder0783
    {
        internal static void Set(shpPolygon polygon, bool toBeHatched) => polygon.toBeHatched = toBeHatched;
    }
}
