using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointsToPolylineConverter
    {
        internal static Polyline Call(Point3dCollection points) => points.getPolyline();
        internal static Polyline CreatePolyline(Point3dCollection points) => points.getPolyline();
    }
}
