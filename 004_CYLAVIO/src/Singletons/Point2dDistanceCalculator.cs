using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dDistanceCalculator
    {
        internal static double Apply(ref Point2d point, Point2d other) => point.GetDistanceTo(other);
        internal static double Invoke(ref Point2d point, Point2d other) => point.GetDistanceTo(other);
        internal static double Measure(ref Point2d point, Point2d other) => point.GetDistanceTo(other);
    }
}
