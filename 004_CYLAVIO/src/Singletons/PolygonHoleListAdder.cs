using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolygonHoleListAdder
    {
        internal static void Add(List<Point3dCollection> holes, Point3dCollection hole) => holes.Add(hole);
    }
}
