using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapePolygonHatchNameSetter
    {
        internal static void Set(shpPolygon polygon, string hatchName) => polygon.hatchName = hatchName;
    }
}
