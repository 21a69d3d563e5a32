using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder00615
    {
        internal static List<NetTopologySuite.Geometries.Coordinate> CreateCoordinateList() => new List<NetTopologySuite.Geometries.Coordinate>();
    }
}
