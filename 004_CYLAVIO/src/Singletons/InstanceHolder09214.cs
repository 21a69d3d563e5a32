using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder09214
    {
        internal static void Remove(Point3dCollection points, Point3d point) => points.Remove(point);
    }
}
