using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dLineFactory
    {
        internal static Line Call(Point3d start, Point3d end) => new Line(start, end);
        internal static Line CreateLine(Point3d start, Point3d end) => new Line(start, end);
    }
}
