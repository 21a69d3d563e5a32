using Teigha.Geometry;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class InstanceHolder10713
    {
        internal static void Set(shpPolygon polygon, Point3d centroid) => polygon.centroid = centroid;
    }
}
