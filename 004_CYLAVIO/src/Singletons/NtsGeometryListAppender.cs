using System.Collections.Generic;

namespace Singletons
{
    internal static class NtsGeometryListAppender
    {
        internal static void Add(List<NetTopologySuite.Geometries.Geometry> list, NetTopologySuite.Geometries.Geometry geometry) => list.Add(geometry);
    }
}
