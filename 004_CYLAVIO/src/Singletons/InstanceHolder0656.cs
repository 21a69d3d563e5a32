using TriangleNet.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0656
    {
        internal static void AddVertex(Polygon polygon, Vertex vertex) => polygon.Add(vertex);
    }
}
