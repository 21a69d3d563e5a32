using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Singleton54
    {
        internal static void Set(shpPolygon polygon, string hatchName) => polygon.hatchName = hatchName;
    }
}
