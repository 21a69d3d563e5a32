using CYLAVIO;
using Teigha.Geometry;

namespace Singletons
{
    internal static class UpperRightCornerCalculator
    {
        internal static Point3d Create(double width, double height, Point3d center) => GEOM.getUpperRightPoint(width, height, center);
    }
}
