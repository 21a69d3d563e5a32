using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder1104
    {
        internal static CircularArc3d CreateCircularArc(Point3d center, Vector3d normal, double radius) => new CircularArc3d(center, normal, radius);
    }
}
