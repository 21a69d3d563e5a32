using Teigha.Geometry;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonCentroidSetter
    {
        internal static void Set(shpPolygon polygon, Point3d centroid) => polygon.centroid = centroid;
    }
}
