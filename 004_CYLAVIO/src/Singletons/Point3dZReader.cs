using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dZReader
    {
        internal static double Call(ref Point3d point) => point.Z;
        internal static double GetZ(ref Point3d point) => point.Z;
        internal static double Invoke(ref Point3d point) => point.Z;
    }
}
