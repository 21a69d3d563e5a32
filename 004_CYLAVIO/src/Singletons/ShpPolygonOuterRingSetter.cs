using Teigha.Geometry;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonOuterRingSetter
    {
        internal static void Set(shpPolygon polygon, Point3dCollection outer) => polygon.outer = outer;
    }
}
