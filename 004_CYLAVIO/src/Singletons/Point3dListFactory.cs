using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dListFactory
    {
        internal static List<Point3d> Create() => new List<Point3d>();
        internal static List<Point3d> CreatePointList() => new List<Point3d>();
    }
}
