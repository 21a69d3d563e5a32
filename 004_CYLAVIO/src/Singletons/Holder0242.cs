using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder0242
    {
        internal static Point3d GetPosition(PolylineVertex3d vertex) => vertex.Position;
    }
}
