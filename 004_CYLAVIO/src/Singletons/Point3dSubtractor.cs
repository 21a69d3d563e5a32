using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dSubtractor
    {
        internal static Vector3d Subtract(Point3d point, Point3d other) => point - other;
    }
}
