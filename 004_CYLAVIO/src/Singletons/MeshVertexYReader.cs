using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MeshVertexYReader
    {
        internal static double Invoke(Vertex vertex) => vertex.Y;
    }
}
