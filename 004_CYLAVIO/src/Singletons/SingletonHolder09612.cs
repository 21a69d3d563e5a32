using CYLAVIO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder09612
    {
        internal static Polyline CreateRectangle(double length, double width, Point2d start) => GEOM.getrectangle(length, width, start);
    }
}
