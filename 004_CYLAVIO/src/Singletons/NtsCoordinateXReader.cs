using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsCoordinateXReader
    {
        internal static double GetX(Coordinate coordinate) => coordinate.X;
    }
}
