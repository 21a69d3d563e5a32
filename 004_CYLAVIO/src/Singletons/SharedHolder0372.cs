using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class SharedHolder0372
    {
        internal static void Set(shpPolygon polygon, bool value) => polygon.toBeHatched = value;
    }
}
