using CYLAVIO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class RectanglePolylineBuilder
    {
        internal static Polyline CreateRectangle(double length, double width, Point2d start) => GEOM.getrectangle(length, width, start);
    }
}
