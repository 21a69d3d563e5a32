using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder333
    {
        internal static List<Polygon> CreateList() => new List<Polygon>();
    }
}
