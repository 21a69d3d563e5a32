using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Holder0423
    {
        internal static void Set(shpPolygon polygon, double hatchScale) => polygon.hatcScale = hatchScale;
    }
}
