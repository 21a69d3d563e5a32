using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point2dListAdder
    {
        internal static void AddPoint(List<Point2d> points, Point2d point) => points.Add(point);
    }
}
