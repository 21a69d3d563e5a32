using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder00412
    {
        internal static void Add(List<Point3dCollection> holes, Point3dCollection hole) => holes.Add(hole);
    }
}
