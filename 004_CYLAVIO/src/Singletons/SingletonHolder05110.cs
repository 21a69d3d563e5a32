namespace Singletons
{
    internal static class SingletonHolder05110
    {
        internal static NetTopologySuite.Geometries.Coordinate CreateCoordinate(double x, double y) => new NetTopologySuite.Geometries.Coordinate(x, y);
    }
}
