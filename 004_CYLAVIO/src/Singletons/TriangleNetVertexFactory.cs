using TriangleNet.Geometry;

namespace Singletons
{
    internal static class TriangleNetVertexFactory
    {
        internal static Vertex CreateVertex(double x, double y) => new Vertex(x, y);
    }
}
