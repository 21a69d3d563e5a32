using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder522
    {
        internal static double DistanceTo(ref Point3d point, Point3d other) => point.DistanceTo(other);
    }
}
