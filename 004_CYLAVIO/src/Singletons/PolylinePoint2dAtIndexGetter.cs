using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylinePoint2dAtIndexGetter
    {
        internal static Point2d GetPoint2dAt(Polyline polyline, int index) => polyline.GetPoint2dAt(index);
        internal static Point2d GetVertex(Polyline polyline, int index) => polyline.GetPoint2dAt(index);
    }
}
