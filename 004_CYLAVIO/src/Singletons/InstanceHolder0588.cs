using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder0588
    {
        internal static List<LineString> CreateList() => new List<LineString>();
    }
}
