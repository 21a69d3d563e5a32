using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder0815
    {
        internal static Point3d CreatePoint(double x, double y, double z) => new Point3d(x, y, z);
    }
}
