using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class Sentinel0833
    {
        internal static void InsertVertex(Polyline polyline, Point3d point) => polyline.insertNode(point);
    }
}
