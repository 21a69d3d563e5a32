using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCountReader
    {
        internal static int Count(List<Point3d> list) => list.Count;
        internal static int GetCount(List<Point3d> list) => list.Count;
        internal static int GetCount(Point3dCollection points) => points.Count;
    }
}
