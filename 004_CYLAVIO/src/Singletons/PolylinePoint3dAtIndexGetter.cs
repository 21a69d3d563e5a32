using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylinePoint3dAtIndexGetter
    {
        internal static Point3d GetPoint3dAt(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
        internal static Point3d GetPointAt(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
        internal static Point3d GetVertexPoint(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
        internal static Point3d Invoke(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
    }
}
