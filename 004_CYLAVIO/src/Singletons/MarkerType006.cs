using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MarkerType006
    {
        internal static double Invoke(Vertex vertex) => vertex.X;
    }
}
