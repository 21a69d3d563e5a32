using CYLAVIO.Extensions;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dTo2dConverter
    {
        internal static Point2d ConvertPoint(Point3d point) => point.toPoint2D();
        internal static Point2d ToPoint2d(Point3d point) => point.toPoint2D();
    }
}
