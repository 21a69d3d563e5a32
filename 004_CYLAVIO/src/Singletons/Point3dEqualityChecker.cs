using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dEqualityChecker
    {
        internal static bool Call(Point3d point, Point3d other) => point.IsEqualTo(other);
        internal static bool PointsEqual(Point3d point, Point3d other) => point.IsEqualTo(other);
    }
}
