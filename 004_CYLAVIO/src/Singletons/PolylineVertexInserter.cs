using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PolylineVertexInserter
    {
        internal static void InsertVertex(Polyline polyline, Point3d point) => polyline.insertNode(point);
    }
}
