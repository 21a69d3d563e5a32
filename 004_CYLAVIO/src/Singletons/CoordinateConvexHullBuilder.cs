using System.Collections.Generic;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class CoordinateConvexHullBuilder
    {
        // The convex hull of the collected positions (the CNH_SP command).
        internal static Geometry Build(List<Coordinate> coordinates) => new ConvexHull(coordinates.ToArray(), GeometryFactory.Default).GetConvexHull();
    }
}
