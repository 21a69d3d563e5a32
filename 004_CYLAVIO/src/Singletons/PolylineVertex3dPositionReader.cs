using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylineVertex3dPositionReader
    {
        internal static Point3d GetPosition(PolylineVertex3d vertex) => vertex.Position;
    }
}
