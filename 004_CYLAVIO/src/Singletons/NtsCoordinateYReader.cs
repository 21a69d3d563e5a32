using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsCoordinateYReader
    {
        internal static double GetY(Coordinate coordinate) => coordinate.Y;
    }
}
