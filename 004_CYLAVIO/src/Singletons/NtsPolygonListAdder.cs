using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsPolygonListAdder
    {
        internal static void Add(List<Polygon> list, Polygon polygon) => list.Add(polygon);
    }
}
