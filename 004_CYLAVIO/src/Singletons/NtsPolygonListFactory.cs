using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsPolygonListFactory
    {
        internal static List<Polygon> CreateList() => new List<Polygon>();
    }
}
