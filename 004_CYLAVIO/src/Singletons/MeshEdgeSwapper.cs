using CYLAVIO.Extensions;
using TriangleNet.Geometry;
using TriangleNet.Meshing;

namespace Singletons
{
    internal static class MeshEdgeSwapper
    {
        internal static IMesh SwapEdge(IMesh mesh, Vertex first, Vertex second) => TriFace_Extensions.SwapEdge(mesh, first, second);
    }
}
