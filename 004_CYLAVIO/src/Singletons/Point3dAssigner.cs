using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dAssigner
    {
        internal static void Assign(ref Point3d point, double x, double y, double z) => point = new Point3d(x, y, z);
        internal static void Construct(ref Point3d point, double x, double y, double z) => point = new Point3d(x, y, z);
        internal static void InitPoint(ref Point3d point, double x, double y, double z) => point = new Point3d(x, y, z);
        internal static void InitPoint3d(ref Point3d point, double x, double y, double z) => point = new Point3d(x, y, z);
        internal static void Initialize(ref Point3d point, double x, double y, double z) => point = new Point3d(x, y, z);
        internal static void Set(ref Point3d point, double x, double y, double z) => point = new Point3d(x, y, z);
    }
}
