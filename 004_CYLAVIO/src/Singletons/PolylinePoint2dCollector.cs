using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PolylinePoint2dCollector
    {
        internal static Point2dCollection GetPoints(Polyline polyline) => polyline.get2DPointCollection();
        internal static Point2dCollection GetVertices(Polyline polyline) => polyline.get2DPointCollection();
    }
}
