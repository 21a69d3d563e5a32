using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceVertexMatcher
    {
        internal static bool Matches(TriFace face, Point3d point) => face.isVertex(point);
    }
}
