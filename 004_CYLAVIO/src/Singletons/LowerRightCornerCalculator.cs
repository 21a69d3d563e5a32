using CYLAVIO;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LowerRightCornerCalculator
    {
        internal static Point3d Create(double width, double height, Point3d center) => GEOM.getLowerRightPoint(width, height, center);
    }
}
