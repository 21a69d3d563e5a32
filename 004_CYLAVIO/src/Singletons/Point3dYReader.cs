using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dYReader
    {
        internal static double Call(ref Point3d point) => point.Y;
        internal static double GetY(ref Point3d point) => point.Y;
        internal static double Invoke(ref Point3d point) => point.Y;
    }
}
