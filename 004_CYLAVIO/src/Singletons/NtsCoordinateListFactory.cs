using System.Collections.Generic;

namespace Singletons
{
    internal static class NtsCoordinateListFactory
    {
        internal static List<NetTopologySuite.Geometries.Coordinate> CreateCoordinateList() => new List<NetTopologySuite.Geometries.Coordinate>();
    }
}
