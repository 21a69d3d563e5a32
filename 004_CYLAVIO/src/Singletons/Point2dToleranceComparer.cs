using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dToleranceComparer
    {
        internal static bool IsEqualTo(Point2d a, Point2d b) => a.IsEqualTo(b);
    }
}
