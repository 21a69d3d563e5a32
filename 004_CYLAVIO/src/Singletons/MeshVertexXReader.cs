using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MeshVertexXReader
    {
        internal static double Invoke(Vertex vertex) => vertex.X;
    }
}
