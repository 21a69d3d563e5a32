using CYLAVIO;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SheetLowerLeftCalculator
    {
        internal static Point3d Create(double width, double height, Point3d center) => GEOM.getLowerLeftPoint(width, height, center);
    }
}
