using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dVectorAdder
    {
        internal static Point2d Add(Point2d point, Vector2d vector) => point + vector;
        internal static Point2d Offset(Point2d point, Vector2d vector) => point + vector;
        internal static Point2d Translate(Point2d point, Vector2d vector) => point + vector;
    }
}
