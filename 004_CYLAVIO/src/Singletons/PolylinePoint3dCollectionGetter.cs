using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylinePoint3dCollectionGetter
    {
        internal static Point3dCollection GetPoints(Polyline polyline) => polyline.get3DPointCollection();
        internal static Point3dCollection GetVertices(Polyline polyline) => polyline.get3DPointCollection();
    }
}
