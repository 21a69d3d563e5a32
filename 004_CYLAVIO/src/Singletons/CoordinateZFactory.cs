using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class CoordinateZFactory
    {
        internal static Coordinate CreateCoordinate(double x, double y, double z) => new CoordinateZ(x, y, z);
    }
}
