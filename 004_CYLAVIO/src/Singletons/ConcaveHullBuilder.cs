using System.Collections.Generic;
using NetTopologySuite.Algorithm.Hull;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class ConcaveHullBuilder
    {
        // The concave outline of the points; the ratio sets how far it may cut in.
        internal static Geometry Build(List<Coordinate> coordinates, double lengthRatio) => ConcaveHull.ConcaveHullByLengthRatio(GeometryFactory.Default.CreateMultiPointFromCoords(coordinates.ToArray()), lengthRatio);
    }
}
