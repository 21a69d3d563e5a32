using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsMultiPointFactory
    {
        internal static MultiPoint CreateMultiPoint(GeometryFactory factory, Coordinate[] coordinates) => factory.CreateMultiPointFromCoords(coordinates);
    }
}
