using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceSecondVertexReader
    {
        internal static Point3d GetPoint2(TriFace face) => face.Vertex2;
        internal static Point3d Invoke(TriFace face) => face.Vertex2;
    }
}
