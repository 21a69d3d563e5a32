using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder0712
    {
        internal static Vector2d Subtract(Point2d point, Point2d other) => point - other;
    }
}
