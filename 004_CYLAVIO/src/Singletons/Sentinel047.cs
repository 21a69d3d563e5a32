using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel047
    {
        internal static Polyline3d CreatePolyline3d(Poly3dType type, Point3dCollection vertices, bool closed) => new Polyline3d(type, vertices, closed);
    }
}
