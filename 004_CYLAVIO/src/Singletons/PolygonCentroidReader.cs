using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class PolygonCentroidReader
    {
        internal static Point GetCentroid(Polygon polygon) => polygon.Centroid;
    }
}
