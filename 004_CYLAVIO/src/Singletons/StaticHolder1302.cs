using Teigha.Geometry;

namespace Singletons
{
    internal static class StaticHolder1302
    {
        internal static Point3d Create(double x, double y, double z) => new Point3d(x, y, z);
    }
}
