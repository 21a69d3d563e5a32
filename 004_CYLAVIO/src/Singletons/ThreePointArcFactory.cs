using Teigha.Geometry;

namespace Singletons
{
    internal static class ThreePointArcFactory
    {
        internal static CircularArc3d Create(Point3d start, Point3d middle, Point3d end) => new CircularArc3d(start, middle, end);
        internal static CircularArc3d CreateThreePointArc(Point3d start, Point3d middle, Point3d end) => new CircularArc3d(start, middle, end);
    }
}
