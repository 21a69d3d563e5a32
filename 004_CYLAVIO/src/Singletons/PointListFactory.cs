using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PointListFactory
    {
        internal static List<Point2d> CreateList() => new List<Point2d>();
    }
}
