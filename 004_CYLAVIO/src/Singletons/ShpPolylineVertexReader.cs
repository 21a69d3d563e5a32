using CYLAVIO.Models.SHP;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ShpPolylineVertexReader
    {
        internal static Point3dCollection GetPoints(shpPolyLine polyline) => polyline.vertices;
    }
}
