using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsCoordinateZReader
    {
        internal static double GetZ(Coordinate coordinate) => coordinate.Z;
    }
}
