using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class FaceVertexReader
    {
        internal static Point3d GetVertexAt(Face face, short index) => face.GetVertexAt(index);
    }
}
