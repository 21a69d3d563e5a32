using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class LineStringListFactory
    {
        internal static List<LineString> CreateList() => new List<LineString>();
    }
}
