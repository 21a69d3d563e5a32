using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MeshVertexElevationSetter
    {
        internal static void SetElevation(Vertex vertex, double z) => vertex.Z = z;
        internal static void SetZ(Vertex vertex, double z) => vertex.Z = z;
    }
}
