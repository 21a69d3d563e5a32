using System.Collections.Generic;

namespace Singletons
{
    internal static class NtsGeometryListFactory
    {
        internal static List<NetTopologySuite.Geometries.Geometry> CreateList() => new List<NetTopologySuite.Geometries.Geometry>();
    }
}
