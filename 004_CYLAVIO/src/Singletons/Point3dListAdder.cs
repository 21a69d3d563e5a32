using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dListAdder
    {
        internal static void Add(List<Point3d> points, Point3d point) => points.Add(point);
        internal static void AddPoint(List<Point3d> points, Point3d point) => points.Add(point);
    }
}
