using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dOriginFactory
    {
        internal static Point2d Create() => new Point2d();
        internal static Point2d GetOrigin() => Point2d.Origin;
        internal static Point2d NewPoint() => new Point2d();
    }
}
