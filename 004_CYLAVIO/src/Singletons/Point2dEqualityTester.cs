using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dEqualityTester
    {
        internal static bool Invoke(IEqualityComparer<Point2d> comparer, Point2d point, Point2d other) => comparer.Equals(point, other);
    }
}
