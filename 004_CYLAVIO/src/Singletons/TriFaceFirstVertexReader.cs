using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceFirstVertexReader
    {
        internal static Point3d GetPoint1(TriFace face) => face.Vertex1;
        internal static Point3d Invoke(TriFace face) => face.Vertex1;
    }
}
