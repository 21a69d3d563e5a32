using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class Sentinel1326
    {
        internal static double GetX(Coordinate coordinate) => coordinate.X;
    }
}
