using CYLAVIO;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder1135
    {
        internal static Point3d Create(double width, double height, Point3d center) => GEOM.getUpperLeftPoint(width, height, center);
    }
}
