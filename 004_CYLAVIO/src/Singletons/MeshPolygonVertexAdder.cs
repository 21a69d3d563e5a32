using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MeshPolygonVertexAdder
    {
        internal static void AddVertex(Polygon polygon, Vertex vertex) => polygon.Add(vertex);
    }
}
