using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylinePointsAtDistanceGetter
    {
        internal static Point3dCollection GetPoints(Polyline polyline, double distance, double offset) => polyline.GetPointsAtDistanceAlongPolyline(distance, offset);
    }
}
