using System.Collections.Generic;
using CYLAVIO.Helpers;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class ConformingDelaunayTriangulator
    {
        internal static GeometryCollection Triangulate(List<Coordinate> points) => NTS_TIN_Helper.CreateConformingDelaunayTriangulation(points);
    }
}
