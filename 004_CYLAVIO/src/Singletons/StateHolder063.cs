using CYLAVIO;
using Teigha.Geometry;

namespace Singletons
{
    internal static class StateHolder063
    {
        internal static Point3d Create(double width, double height, Point3d center) => GEOM.getLowerRightPoint(width, height, center);
    }
}
