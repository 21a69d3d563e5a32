using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder772
    {
        internal static Point3d GetVertexAt(Face face, short index) => face.GetVertexAt(index);
    }
}
