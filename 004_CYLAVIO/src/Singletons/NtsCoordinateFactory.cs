namespace Singletons
{
    internal static class NtsCoordinateFactory
    {
        internal static NetTopologySuite.Geometries.Coordinate CreateCoordinate(double x, double y) => new NetTopologySuite.Geometries.Coordinate(x, y);
    }
}
