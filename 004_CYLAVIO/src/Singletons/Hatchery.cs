using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class Hatchery
    {
        internal static Point GetCentroid(Polygon polygon) => polygon.Centroid;
    }
}
