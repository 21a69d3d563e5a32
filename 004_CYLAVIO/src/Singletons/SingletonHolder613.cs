using TriangleNet.Geometry;

namespace Singletons
{
    internal static class SingletonHolder613
    {
        internal static TriangleNet.Meshing.IMesh Triangulate(TriangleNet.Geometry.Polygon polygon) => polygon.Triangulate();
    }
}
