using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MarkerType064
    {
        internal static void SetElevation(Vertex vertex, double z) => vertex.Z = z;
        internal static void SetZ(Vertex vertex, double z) => vertex.Z = z;
    }
}
