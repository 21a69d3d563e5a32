using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dDistanceMeasurer
    {
        internal static double DistanceTo(ref Point3d point, Point3d other) => point.DistanceTo(other);
    }
}
