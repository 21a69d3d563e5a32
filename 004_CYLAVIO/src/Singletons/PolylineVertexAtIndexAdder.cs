using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylineVertexAtIndexAdder
    {
        internal static void AddVertex(Polyline polyline, int index, Point2d point, double bulge, double startWidth, double endWidth) => polyline.AddVertexAt(index, point, bulge, startWidth, endWidth);
        internal static void AddVertexAt(Polyline polyline, int index, Point2d point, double bulge, double startWidth, double endWidth) => polyline.AddVertexAt(index, point, bulge, startWidth, endWidth);
    }
}
