using Teigha.Geometry;

namespace Singletons
{
    internal static class CircularArc3dFactory
    {
        internal static CircularArc3d CreateCircularArc(Point3d center, Vector3d normal, double radius) => new CircularArc3d(center, normal, radius);
    }
}
