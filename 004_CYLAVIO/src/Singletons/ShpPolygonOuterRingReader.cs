using Teigha.Geometry;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonOuterRingReader
    {
        internal static Point3dCollection Get(shpPolygon polygon) => polygon.outer;
    }
}
