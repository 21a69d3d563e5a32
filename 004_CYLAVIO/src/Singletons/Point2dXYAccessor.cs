using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dXYAccessor
    {
        internal static double GetX(ref Point2d point) => point.X;
        internal static double GetY(ref Point2d point) => point.Y;
        internal static double Invoke(ref Point2d point) => point.Y;
    }
}
