using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder1135
    {
        internal static Point3d Create(double x, double y, double z) => new Point3d(x, y, z);
    }
}
