using TriangleNet.Geometry;

namespace Singletons
{
    internal static class InstanceHolder1128
    {
        internal static double Invoke(Vertex vertex) => vertex.Y;
    }
}
