using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceThirdVertexReader
    {
        internal static Point3d GetPoint3(TriFace face) => face.Vertex3;
        internal static Point3d Invoke(TriFace face) => face.Vertex3;
    }
}
