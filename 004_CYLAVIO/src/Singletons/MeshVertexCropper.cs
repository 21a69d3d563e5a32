using TriangleNet.Meshing;
using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MeshVertexCropper
    {
        // Crops the mesh at the single picked vertex (the one-point counterpart of the two-point crop).
        internal static IMesh CropMesh(IMesh mesh, Vertex vertex) => CYLAVIO.Extensions.TriFace_Extensions.CropMesh(mesh, vertex);
    }
}
