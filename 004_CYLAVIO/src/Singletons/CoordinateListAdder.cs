using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class CoordinateListAdder
    {
        internal static void Add(List<Coordinate> coordinates, Coordinate coordinate) => coordinates.Add(coordinate);
    }
}
