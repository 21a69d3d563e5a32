using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Polyline3dFactory
    {
        internal static Polyline3d CreatePolyline3d(Poly3dType type, Point3dCollection vertices, bool closed) => new Polyline3d(type, vertices, closed);
    }
}
