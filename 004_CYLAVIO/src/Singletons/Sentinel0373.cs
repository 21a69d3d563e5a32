using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class Sentinel0373
    {
        internal static double GetY(Coordinate coordinate) => coordinate.Y;
    }
}
