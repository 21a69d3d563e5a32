using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dEqualityChecker
    {
        internal static bool IsEqualTo(ref Point2d point, Point2d other) => point.IsEqualTo(other);
    }
}
