using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class NookToken
    {
        internal static Line Call(Point3d start, Point3d end) => new Line(start, end);
        internal static Line CreateLine(Point3d start, Point3d end) => new Line(start, end);
        internal static Line CreatePolyline(Point3d start, Point3d end) => new Line(start, end);
        internal static Line cb2603c5fecef6b8f9effeb25ba4bab3c(Point3d start, Point3d end) => new Line(start, end);
    }
}
