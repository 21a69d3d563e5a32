using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder0715
    {
        internal static MultiPoint CreateMultiPoint(GeometryFactory factory, Coordinate[] coordinates) => factory.CreateMultiPointFromCoords(coordinates);
    }
}
