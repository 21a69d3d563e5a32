using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointsToClosablePolylineConverter
    {
        internal static Polyline CreatePolyline(Point3dCollection points, bool closed) => points.getPolyline(closed);
        internal static Polyline ToPolyline(Point3dCollection points, bool closed) => points.getPolyline(closed);
    }
}
