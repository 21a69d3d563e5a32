using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dTranslator
    {
        internal static Point2d Add(Point2d point, Vector2d vector) => point.Add(vector);
        internal static Point2d Apply(Point2d point, Vector2d vector) => point.Add(vector);
        internal static Point2d Invoke(Point2d point, Vector2d vector) => point.Add(vector);
        internal static Point2d Offset(Point2d point, Vector2d vector) => point.Add(vector);
        internal static Point2d Translate(Point2d point, Vector2d vector) => point.Add(vector);
    }
}
