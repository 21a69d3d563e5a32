using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dAssigner
    {
        internal static void Assign(ref Point2d point, double x, double y) => point = new Point2d(x, y);
        internal static void InitPoint(ref Point2d point, double x, double y) => point = new Point2d(x, y);
        internal static void InitPoint2d(ref Point2d point, double x, double y) => point = new Point2d(x, y);
        internal static void Initialize(ref Point2d point, double x, double y) => point = new Point2d(x, y);
        internal static void Set(ref Point2d point, double x, double y) => point = new Point2d(x, y);
    }
}
