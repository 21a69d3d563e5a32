using TriangleNet.Meshing;
using TriangleNet.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class MeshSegmentInserter
    {
        internal static IMesh InsertSegment(IMesh mesh, Polygon polygon, Vertex start, Vertex end) => TriFace_Extensions.SwapEdgeNew(mesh, polygon, start, end);
    }
}
