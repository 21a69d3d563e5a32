using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0055
    {
        internal static List<NetTopologySuite.Geometries.Geometry> CreateList() => new List<NetTopologySuite.Geometries.Geometry>();
    }
}
