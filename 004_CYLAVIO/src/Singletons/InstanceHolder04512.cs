using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder04512
    {
        internal static void Add(List<Polygon> list, Polygon polygon) => list.Add(polygon);
    }
}
