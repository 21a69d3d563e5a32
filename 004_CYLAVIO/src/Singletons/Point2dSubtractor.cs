using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dSubtractor
    {
        internal static Vector2d Subtract(Point2d point, Point2d other) => point - other;
    }
}
