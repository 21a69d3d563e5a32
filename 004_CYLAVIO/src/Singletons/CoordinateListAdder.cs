using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class CoordinateListAdder
    {
        internal static void Add(List<Coordinate> list, Coordinate coordinate) => list.Add(coordinate);
    }
}
