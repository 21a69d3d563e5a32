using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder1197
    {
        internal static Point3d GetPoint3dAt(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
        internal static Point3d GetPointAt(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
        internal static Point3d GetVertexPoint(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
        internal static Point3d Invoke(Polyline polyline, int index) => polyline.GetPoint3dAt(index);
    }
}
